namespace Torrozo.Core.Account
{
    /// <summary>
    /// What an account may do on a view, from looking only to full control.
    /// </summary>
    public enum ViewPermission
    {
        Read,
        Write,
        Execute,
        PartlyControl,
        FullyControl,
    }
}
