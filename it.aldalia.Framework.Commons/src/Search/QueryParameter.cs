using System;
using System.Runtime.Serialization;

namespace it.aldalia.Framework.Commons.Search
{
    /// <summary>
    /// Parametro con nome passato alla query di ricerca
    /// </summary>
    [Serializable()]
    [DataContract(Namespace = "http://www.aldalia.it/Framework/Schemas/QueryParameter", Name = "QueryParameter")]
    public class QueryParameter
    {
        [DataMember()]
        public string Name { get; set; }

        [DataMember()]
        public object Value { get; set; }

        public QueryParameter() { }

        public QueryParameter(string name, object value)
        {
            this.Name = name;
            this.Value = value;
        }
    }
}
