/*
 * Defines a serializable filter that names a property, a comparison operator and a value typed as
 * FilterArgumentType, and exposes them untyped through IFilter. The Value setter checks the type
 * parameter at run time. The three-argument constructor assigns through that setter, so it applies
 * the same check, and it leaves IsSpecified false.
 */
using System;
using System.Runtime.Serialization;

namespace it.aldalia.Framework.Commons.Search
{
    [Serializable()]
    [DataContract(Namespace = "http://www.aldalia.it/Framework/Schemas/GenericFilter", Name="GenericFilter")]
    public class GenericFilter<FilterArgumentType> : IFilter
    {

        #region IFilter Members

        [DataMember()]
        public bool IsSpecified
        {
            get
            {
                return isSpecified;
            }
            set
            {
                isSpecified = value;
            }
        }

        [DataMember()]
        public string PropertyName
        {
            get
            {
                return propertyName;
            }
            set
            {
                propertyName = value;
            }
        }

        [DataMember()]
        public object Value
        {
            get
            {
                return value;
            }
            set
            {
                // Null is accepted only when default(FilterArgumentType) is null, as for a
                // reference type; a non-null value must be assignable to the type. For
                // GenericFilter<int>, null and a boxed long both throw, while a boxed int is
                // stored.
                if ((value == null && default(FilterArgumentType) == null) || (value != null && typeof(FilterArgumentType).IsAssignableFrom(value.GetType())))
                    this.value = (FilterArgumentType)value;
                else
                    throw new Exception("Non posso assegnare il valore al parametro in quanto non rispetta il tipo con cui è stato tipizzato questo filtro.");
            }
        }

        #endregion

        [DataMember()]
        public FilterOperator FilterOperator
        {
            get
            {
                return op;
            }
            set
            {
                op = value;
            }
        }

        [DataMember()]
        public string CustomWhereClause
        {
            get
            {
                return _customWhereClause;
            }
            set
            {
                _customWhereClause = value;
            }
        }

        private bool isSpecified;
        private FilterOperator op;
        private string propertyName;
        /// <summary>
        /// Stored already typed; the untyped Value getter boxes it back to object.
        /// </summary>
        private FilterArgumentType value;
        private string _customWhereClause = String.Empty;

        public GenericFilter() { }

        public GenericFilter(string propertyName, FilterOperator op, FilterArgumentType value)
        {
            this.PropertyName = propertyName;
            this.FilterOperator = op;
            this.Value = value;
        }
    }
}
