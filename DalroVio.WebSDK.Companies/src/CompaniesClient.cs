/*
 * Wraps the companies web API behind one shared client. Lookups by GUID and the current user's
 * role list go straight to the inherited TryGet. Name lookups first consult an in-memory cache and
 * post only the ids it misses, and every posted result is cached for later calls.
 */
using DalroVio.WebSDK.Companies.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DalroVio.WebSDK.Companies {
    public class CompaniesClient : WebSDK.OAuth.BaseOAuthClient.WithBaseResponse {
        private const string GARSALIN_COMPANIES_ENDPOINT = "https://companies.garsalin.com/api/";
        private const string GARSALIN_COMPANIES_COMPANY_ENDPOINT = $"{GARSALIN_COMPANIES_ENDPOINT}businesscompany";
        /// <summary>
        /// The doubled braces keep a literal {0} placeholder in the constant, which FindCompanyById
        /// fills with the GUID through string.Format.
        /// </summary>
        private const string GARSALIN_COMPANIES_COMPANY_FINDBYID_ENDPOINT = $"{GARSALIN_COMPANIES_COMPANY_ENDPOINT}/findbyid/{{0}}";
        private const string GARSALIN_COMPANIES_COMPANY_USER_ROLE = $"{GARSALIN_COMPANIES_ENDPOINT}businesscompanyusersroles";
        private const string GARSALIN_COMPANIES_COMPANY_USER_ROLE_GET_MY_COMPANIES = $"{GARSALIN_COMPANIES_COMPANY_USER_ROLE}/getmycompanies";
        private const string GARSALIN_COMPANIES_COMPANYNAMES_FINDBYIDS_ENDPOINT = $"{GARSALIN_COMPANIES_ENDPOINT}businesscompany/findnamesbyguid";

        private static CompaniesClient? m_istance;

        /// <summary>
        /// Built on first read and reused afterwards; the constructor is private, so this is the
        /// only way to get a client.
        /// </summary>
        public static CompaniesClient Istance => m_istance ??= new();

        private readonly ThreadSafeCache<Guid, FindCompanyInfoResult> m_companiesCache;

        private CompaniesClient() {
            m_companiesCache = new(default);
        }

        /// <summary>
        /// Finds a company by its GUID.
        /// </summary>
        public async Task<Models.Company?> FindCompanyById(Guid companyId) {
            var completeUrl = string.Format(GARSALIN_COMPANIES_COMPANY_FINDBYID_ENDPOINT, companyId);

            Models.Company? value = await TryGet<Models.Company>(completeUrl);

            return value;
        }

        /// <summary>
        /// Gets the names of the companies with the given GUIDs.
        /// </summary>
        public async Task<Dictionary<Guid, FindCompanyInfoResult>?> FindCompanyNamesByIds(IList<Guid> companyIds) {
            var result = new Dictionary<Guid, FindCompanyInfoResult>();
            // Loops over a copy because matched ids are removed from companyIds inside the loop.
            // The caller's own list is changed, leaving only uncached ids to post.
            foreach (var companyId in companyIds.ToList()) {
                if (m_companiesCache.TryGet(companyId, out var value)) {
                    result[companyId] = value;
                    companyIds.Remove(companyId);
                }
            }

            // If every id was cached, or the list was empty, no request is sent.
            if (companyIds.Count == 0) {
                return result;
            }

            var url = string.Format(GARSALIN_COMPANIES_COMPANYNAMES_FINDBYIDS_ENDPOINT);

            var companiesResult = await TryPost<Dictionary<Guid, FindCompanyInfoResult>>(url, companyIds);

            // A null post result makes the whole call return null, dropping ids already found in
            // the cache.
            if (companiesResult == null) {
                return null;
            }

            foreach (var (key, value) in companiesResult) {
                m_companiesCache.Add(key, value);
                result[key] = value;
            }

            return result;
        }

        public async Task<Dictionary<Guid, FindCompanyInfoResult>?> FindCompanyNamesByIds(params Guid[] companyIds) {
            // Passes a new list, so the removals in the other overload never touch the caller's
            // array.
            return await FindCompanyNamesByIds(companyIds.ToList());
        }

        /// <summary>
        /// Gets the current user's companies.
        /// </summary>
        public async Task<List<CompanyUserRole>?> GetMyCompanies() {
            return await TryGet<List<CompanyUserRole>>(GARSALIN_COMPANIES_COMPANY_USER_ROLE_GET_MY_COMPANIES);
        }
    }
}
