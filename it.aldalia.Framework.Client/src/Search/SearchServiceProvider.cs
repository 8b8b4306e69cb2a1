/*
 * Runs stored searches through a search proxy whose class is named in configuration and created on
 * first use. The convenience Search packs loose filter, sort, paging and culture arguments into
 * SearchParameters, calls the core Search, and copies its results into a SearchResults. The core
 * Search rewrites filter values in place before calling the inherited InvokeProxyMethod with its
 * own method info.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using it.aldalia.Framework.Commons;

using it.aldalia.Framework.Commons.Search;
using it.aldalia.Framework.Client.Configuration;
using it.aldalia.Framework.Client.Layers.ServiceProxy;
using it.aldalia.Framework.Client.Layers.DCO;


using System.Windows.Forms;
using it.aldalia.Framework.Client.Actions;

namespace it.aldalia.Framework.Client.Search
{
    public class SearchServiceProvider : BaseServiceProvider
    {
        public SearchServiceProvider()
            : this(null)
        {
        }

        /// <summary>
        /// The public constructor passes null, so the Proxy getter builds the proxy on first
        /// access.
        /// </summary>
        private SearchServiceProvider(object searchProxy)
        {
            Proxy = searchProxy;
        }

        protected override object Proxy
        {
            get
            {
                if (base.Proxy == null)
                {
                    Type searchProxyType = null;
                    if (!string.IsNullOrEmpty(SearchConfigSection.Instance.SearchProxyClassName))
                        searchProxyType = Type.GetType(SearchConfigSection.Instance.SearchProxyClassName);

                    // A missing class name and an unresolvable one both leave the type null and
                    // end here.
                    if (searchProxyType == null)
                        throw new Exception("Search proxy class name missed or wrong");

                    base.Proxy = Assembly.GetAssembly(searchProxyType).CreateInstance(searchProxyType.FullName);
                }
                return base.Proxy;
            }
            set
            {
                base.Proxy = value;
            }
        }

        #region Search

        //Metodo di comodo per usi temporanei
        public SearchResults Search(Guid storedSearchId, List<string> parameters, List<IFilter> filters, List<ISortProperty> sortProperties, int pageNum, int itemPerPage, int culture)
        {
            SearchParameters sp = new SearchParameters();
            sp.Filters = filters;
            sp.SortProperties = sortProperties;
            sp.PageNum = pageNum;
            sp.ItemPerPage = itemPerPage;
            sp.Culture = culture;

            ISearchResults <object[]> results = Search(storedSearchId, sp);

            SearchResults searchResults = new SearchResults();
            searchResults.FirstRecord = results.FirstRecord;
            searchResults.Headers = results.Headers;
            searchResults.ItemPerPage = results.ItemPerPage;
            searchResults.Items = results.Items;
            searchResults.TotalRecords = results.TotalRecords;

            return searchResults;
        }

        public ISearchResults<object[]> Search(Guid storedSearchId, SearchParameters sp)
        {
            // Filters are changed in place, so the caller's filter objects keep the unwrapped
            // values after the call.
            foreach (IFilter filter in sp.Filters)
            {
                //unwrapping delle entity degli eventuali filtri
                if (filter.Value is IDco)
                {
                    // A DCO value is replaced by its wrapped entity, so the proxy receives the
                    // entity and not the client-side wrapper.
                    filter.Value = ((IEntityWrapper)(filter.Value)).WrappedEntity;
                }

                //fixed per enumerativi.
                if (filter.Value != null && filter.Value.GetType().IsEnum)
                {
                    Type un = Enum.GetUnderlyingType(filter.Value.GetType());
                    // For example, an enum backed by int becomes its plain int number before it
                    // reaches the proxy.
                    filter.Value = Convert.ChangeType(filter.Value, un);
                }
            }

            // Passing the current method lets the base class resolve the proxy call from this
            // method's own signature.
            return (ISearchResults<object[]>)InvokeProxyMethod(MethodBase.GetCurrentMethod(), storedSearchId, sp);
        }
        #endregion
    }
}
