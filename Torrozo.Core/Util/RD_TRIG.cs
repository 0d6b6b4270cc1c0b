namespace Torrozo.Core.Util
{
    /// <summary>
    /// Rising and falling edge detector: R on a false-to-true change of CLK, T on true-to-false.
    /// </summary>
    public class RD_TRIG
    {
        private bool _last;

        public bool R { get; private set; }

        public bool T { get; private set; }

        public bool CLK
        {
            get { return _last; }
            set
            {
                R = value && !_last;
                T = !value && _last;
                _last = value;
            }
        }
    }
}
