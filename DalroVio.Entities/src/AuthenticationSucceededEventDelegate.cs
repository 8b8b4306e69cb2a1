namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when a login to the device succeeds.
    /// </summary>
    public delegate void AuthenticationSucceededEventDelegate(IAuthenticatedDevice sender, string account);
}
