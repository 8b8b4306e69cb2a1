/*
 * Holds a company's contact, tax, owner and registration details together with the user roles tied
 * to it.
 */
using DalroVio.WebSDK.Models;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DalroVio.WebSDK.Companies.Models {
    public class Company : BaseModel {
        public string Address { get; set; }

        public Guid CompanyId { get; set; }

        public string CompanyName { get; set; }

        public string CompanyPhone { get; set; }

        public string CompanyUrl { get; set; }

        /// <summary>
        /// There is no setter, so the list created in the constructor is the only one; it starts
        /// empty and callers add to it.
        /// </summary>
        public List<CompanyUserRole>? CompanyUserRoles { get; }

        public string Country { get; set; }

        public Guid Owner { get; set; }

        public DateTime RegistrationDate { get; set; }

        public string VAT { get; set; }

        public string ZipCode { get; set; }

        public Company() {
            CompanyName = string.Empty;

            CompanyUserRoles = new List<CompanyUserRole>();
        }
    }
}
