namespace Torrozo.Core.RT.SCCore
{
    /// <summary>
    /// The transfer module settings.
    /// </summary>
    public class TmValue
    {
        public double Speed { get; set; }
    }
}
