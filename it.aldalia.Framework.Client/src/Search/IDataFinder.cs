/*
 * Search contract for data sources: by stored search id with filters, sorting, paging and culture,
 * by a DataFinderParams object, or by SearchParameters returning ISearchResults.
 * IDataFinderProvider resolves a finder by Type or by Guid; IDataFinder<T> narrows results to T.
 */
using System;
using System.Collections.Generic;
using it.aldalia.Framework.Commons.Search;

namespace it.aldalia.Framework.Client.Search {
    /// <summary>
    /// This interface provides a unified data finding interface
    /// </summary>
    public interface IDataFinder {
        List<object> Search(Guid storedSearchId, List<IFilter> filters, List<ISortProperty> sortProperties, int pageNum, int itemPerPage, int culture);

        List<object> Search(DataFinderParams searchData);

        /// <summary>
        /// New Advanced search method
        /// </summary>
        ISearchResults Search(Guid storedSearchId, SearchParameters sp);
    }

    public interface IDataFinderProvider {
        IDataFinder Get(Type type);
        IDataFinder Get(Guid guid);
    }

    public interface IDataFinder<T> : IDataFinder {
        new ISearchResults<T> Search(Guid storedSearchId, SearchParameters sp);
    }
}
