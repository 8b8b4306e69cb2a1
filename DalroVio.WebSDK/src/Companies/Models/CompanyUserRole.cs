/*
 * Links a user, by UserId, to a Company with a CompanyRole that may combine several flags; the
 * company must be given when the object is built.
 */
using DalroVio.WebSDK.Companies.Enums;
using DalroVio.WebSDK.Models;
using System;
using System.Text.Json.Serialization;

namespace DalroVio.WebSDK.Companies.Models {
    public class CompanyUserRole : BaseModel {
        public Company? BusinessCompany { get; set; }

        public Guid CompanyUserRoleId { get; set; }

        public CompanyRole Role { get; set; }

        public Guid UserId { get; set; }

        public CompanyUserRole(Company businessCompany) {
            BusinessCompany = businessCompany;
        }
    }
}
