namespace DalroVio.PrivateSecurity.OemLicense.Exceptions;

/// <summary>
/// Thrown when the licence service does not verify the vendor's code and credentials.
/// </summary>
public class NotVerifiedVendorException : ApplicationException
{
    public NotVerifiedVendorException()
    {
    }

    public NotVerifiedVendorException(string message) : base(message)
    {
    }
}
