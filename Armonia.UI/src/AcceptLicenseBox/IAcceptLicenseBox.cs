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

        // Names the licence box buttons and the window managers give to the same two outcomes.
        Cancel = Rejected,
        No = Rejected,
        Confirm = Accepted,
    }

    public interface IAcceptLicenseBox
    {
        /// <summary>
        /// Gets the result selected from user
        /// </summary>
        AcceptLicenseBoxReturn Result { get; }
    }
}
