using DalroVio.Security;

namespace Armonia.Common.Services
{
    /// <summary>
    /// A host application that holds the access manager (login and access control) of the program
    /// </summary>
    public interface IAccessManagerHost
    {
        /// <summary>
        /// Gets the access manager that owns the login state
        /// </summary>
        IAccessManager AccessManager { get; }
    }
}
