namespace Torrozo.Core.Util
{
    /// <summary>
    /// Falling edge: Q is true on the CLK assignment where CLK turns from true to false.
    /// </summary>
    public class F_TRIG
    {
        private bool _last;

        public bool Q { get; private set; }

        public bool CLK
        {
            get { return _last; }
            set
            {
                Q = !value && _last;
                _last = value;
            }
        }
    }
}
