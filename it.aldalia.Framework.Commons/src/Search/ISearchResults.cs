using System.Collections.Generic;

namespace it.aldalia.Framework.Commons.Search
{
    /// <summary>
    /// Risultato di una ricerca paginata, con gli elementi senza tipo
    /// </summary>
    public interface ISearchResults
    {
        long FirstRecord { get; }
        long TotalRecords { get; }
        int ItemPerPage { get; }
        List<string> Headers { get; }
        List<object> Items { get; }
    }
}
