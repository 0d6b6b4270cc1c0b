namespace Torrozo.Core.Util
{
    /// <summary>
    /// Rising edge: Q is true on the CLK assignment where CLK turns from false to true.
    /// </summary>
    public class R_TRIG
    {
        private bool _last;

        public bool Q { get; private set; }

        public bool CLK
        {
            get { return _last; }
            set
            {
                Q = value && !_last;
                _last = value;
            }
        }
    }
}
