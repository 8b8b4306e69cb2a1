namespace DalroVio.Entities
{
    /// <summary>
    /// Raised when the account logs out of the device.
    /// </summary>
    public delegate void LoggedoutEventDelegate(IAuthenticatedDevice sender, string account);
}
