using System;
using System.Runtime.Serialization;

namespace it.aldalia.Framework.Commons.Search
{
    /// <summary>
    /// Filtro fisso di una ricerca, letto dalla configurazione: il valore può essere di qualunque tipo.
    /// </summary>
    [Serializable()]
    [DataContract(Namespace = "http://www.aldalia.it/Framework/Schemas/FixedFilter", Name = "FixedFilter")]
    public class FixedFilter : GenericFilter<object>
    {
    }
}
