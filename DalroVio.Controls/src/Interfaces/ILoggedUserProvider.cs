/*
 * Contract exposing the signed-in user's state: user info, the company roles and the selected one,
 * login and busy flags, and privacy-policy status.
 */
using Caliburn.Micro;

using DalroVio.WebSDK.OAuth.Models;
using DalroVio.WebSDK.OAuth.Responses;
using DalroVio.WebSDK.OEM.Models.CompaniesAggregations;

namespace DalroVio.Controls.Interfaces
{
    public interface ILoggedUserProvider
    {
        UserInfo User { get; }

        BindableCollection<BusinessCompanyUserRole> CompanyUserRoles { get; }

        /// <summary>
        /// Unlike the other members it is settable, so consumers can change it.
        /// </summary>
        BusinessCompanyUserRole CurrentWorkspace { get; set; }

        bool IsLoggedIn { get; }

        bool IsLoggingIn { get; }

        bool IsBusy { get; }

        bool MustAcceptPrivacyPolicy { get; }

        LicenseAgreement PrivacyPolicy { get; }
    }
}
