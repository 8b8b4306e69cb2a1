using System;
using System.Runtime.Serialization;

namespace it.aldalia.Framework.Commons.Search
{
    /// <summary>
    /// Ordinamento fisso di una ricerca: una proprietà e la direzione, senza alias (l'alias è il
    /// nome della proprietà).
    /// </summary>
    [Serializable()]
    [DataContract()]
    public class SortProperty : NamedSortProperty
    {
        public SortProperty() { }

        public SortProperty(string propertyName, SortDirection direction) : base(null, propertyName, direction) { }
    }
}
