using DalroVio.WebSDK.OEM.Models.CompaniesAggregations;

namespace DalroVio.WebSDK.OEM.Interfaces;

/// <summary>
/// The signed-in user's OEM session, as the program's services hand it out: the workspace (the user's
/// role in a business company) that the vendor data belongs to.
/// </summary>
public interface IOemLoginManager
{
    /// <summary>
    /// The selected workspace; null while none is selected
    /// </summary>
    BusinessCompanyUserRole CurrentWorkspace { get; }

    /// <summary>
    /// Raised with the new workspace when another one is selected
    /// </summary>
    event EventHandler<BusinessCompanyUserRole> WorkspaceChanged;
}
