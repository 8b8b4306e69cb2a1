/*
 * Bundles what a search request carries into one object for binary and data contract serializers:
 * filters, sort keys, paging values, a culture number, query parameters and a field list. Every
 * list starts empty rather than null. Clone produces an independent deep copy by a binary
 * serialization round trip.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace it.aldalia.Framework.Commons.Search
{
    [Serializable()]
    [DataContract(Namespace = "http://www.aldalia.it/Framework/Schemas/SearchParameters", Name="SearchParameters")]
    public class SearchParameters : ICloneable
        {
            #region Members
            /// <summary>
            /// Held as interfaces, so filters of different concrete types, such as several
            /// GenericFilter instantiations, can be mixed in one request.
            /// </summary>
            private List<IFilter> _filters = new List<IFilter>();
            private List<ISortProperty> _sortProperties = new List<ISortProperty>();
            /// <summary>
            /// Starts at -1, the same initial value SearchResults uses for its ItemPerPage.
            /// </summary>
            private int _itemPerPage = -1;
            private int _pageNum = 0;
            private int _culture = 0;
            private List<QueryParameter> _queryParameters = new List<QueryParameter>();
            private List<string> _fields = new List<string>();
            #endregion

            /// <summary>
            /// The setters in this class store the list reference as given, so assigning null
            /// leaves a null list for later readers.
            /// </summary>
            [DataMember()]
            public List<IFilter> Filters
            {
                get 
                {
                    return _filters;
                }
                set
                {
                    this._filters = value;
                }
            }

            [DataMember()]
            public List<ISortProperty> SortProperties
            {
                get
                {
                    return _sortProperties;
                }
                set
                {
                    this._sortProperties = value;
                }
            }

            [DataMember()]
            public int ItemPerPage
            {
                get
                {
                    return _itemPerPage;
                }
                set
                {
                    this._itemPerPage = value;
                }
            }

            [DataMember()]
            public int PageNum
            {
                get
                {
                    return _pageNum;
                }
                set
                {
                    this._pageNum = value;
                }
            }

            [DataMember()]
            public int Culture
            {
                get
                {
                    return this._culture;
                }
                set
                {
                    this._culture = value;
                }
            }

            [DataMember()]
            public List<QueryParameter> QueryParameters
            {
                get
                {
                    return this._queryParameters;
                }
                set
                {
                    this._queryParameters = value;
                }
            }


            [DataMember()]
            public List<string> Fields
            {
                get
                {
                    return this._fields;
                }
                set
                {
                    this._fields = value;
                }
            }

        #region ICloneable Members

            /// <summary>
            /// Every object reachable from this instance is copied, so the clone shares no filter,
            /// sort or parameter objects with the original. Each such object must be marked
            /// serializable, or the formatter throws SerializationException.
            /// </summary>
            public object Clone()
            {
                using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
	                // Serializing leaves the stream positioned at its end, which is why it must be
	                // rewound before Deserialize reads it back.
	                formatter.Serialize(memoryStream, this);

	                // move the stream back to the beginning
	                memoryStream.Position = 0;

	                // deserialize our memory stream into our new object
                    return formatter.Deserialize(memoryStream);
                }
            }

        #endregion
    }

}
