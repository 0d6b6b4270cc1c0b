namespace Torrozo.Core.RT.SCCore
{
    /// <summary>
    /// Which RF functions the generator has.
    /// </summary>
    public class RfConfigValue
    {
        public bool EnableC1C2Position { get; set; }

        public bool EnableReflectPower { get; set; }

        public bool EnablePulsingFunction { get; set; }
    }
}
