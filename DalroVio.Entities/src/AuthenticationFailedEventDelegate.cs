namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when a login to the device is refused.
    /// </summary>
    public delegate void AuthenticationFailedEventDelegate(IAuthenticatedDevice sender, string account, string reason);
}
