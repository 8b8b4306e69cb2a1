using System.Linq;

namespace Armonia.UI.AcceptLicenseBox
{
    /// <summary>
    /// Rejected is the default value, so a result that was never set reads as a rejection.
    /// </summary>
    public enum AcceptLicenseBoxReturn
    {
        Rejected,
        Accepted,
    }

    public interface IAcceptLicenseBox
    {
        /// <summary>
        /// Gets the result selected from user
        /// </summary>
        AcceptLicenseBoxReturn Result { get; }
    }
}
