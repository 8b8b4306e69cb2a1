using DalroVio.WebSDK.Companies.Models;
using DalroVio.WebSDK.Models;

namespace DalroVio.WebSDK.OEM.Models.CompaniesAggregations;

/// <summary>
/// A role of the signed-in user in a business company: one workspace the user can select.
/// </summary>
public class BusinessCompanyUserRole : BaseModel
{
    /// <summary>
    /// The user's role in the company, with the company itself
    /// </summary>
    public CompanyUserRole? CompanyUserRole { get; set; }

    /// <summary>
    /// The OEM manufacturer the company is, when it is one
    /// </summary>
    public OemCompany? OemCompany { get; set; }
}
