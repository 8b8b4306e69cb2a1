namespace DalroVio.WebSDK.Companies.Models {
    /// <summary>
    /// Represents a class containing basic informations about a company.
    /// </summary>
    public record FindCompanyInfoResult(string CompanyName);
}
