using System.Collections.Generic;

namespace it.aldalia.Framework.Commons.Search
{
    /// <summary>
    /// Risultato di una ricerca paginata con elementi di tipo T
    /// </summary>
    public interface ISearchResults<T> : ISearchResults
    {
        new List<T> Items { get; }
    }
}
