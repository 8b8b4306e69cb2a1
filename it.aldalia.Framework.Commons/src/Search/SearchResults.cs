/*
 * Carries one page of search results along with its position in the whole result set. It derives
 * the page number and page count from FirstRecord, TotalRecords and ItemPerPage. SearchResults
 * without a type argument is the same container with each row as an object array.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic; 


namespace it.aldalia.Framework.Commons.Search
{
    [Serializable()]
    [DataContract(Namespace="http://www.aldalia.it/Framework/Schemas/SearchResults", Name="SearchResultsOf{0}")]
    public class SearchResults<T> : ISearchResults <T>
    {
        public SearchResults() { }
        #region Members
        private List<T> _items = new List<T>();
        private long _firstRecord = 0;
		private long _totalRecords = 0;
		private int _itemPerPage = -1;
        private List<string> _headers = new List<string>();




        #region ISearchResult Members

        [DataMember()]
        public long FirstRecord
        {
            get
            {
                return _firstRecord;
            }
            set
            {
                this._firstRecord = value;
            }
        }

        [DataMember()]
        public long TotalRecords
        {
            get
            {
                return _totalRecords;
            }
            set
            {
                this._totalRecords = value;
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

        

        public int PageNum
        {
            get 
			{
				// Zero-based page of the first record: FirstRecord 40 with ItemPerPage 20 gives 2,
				// and any ItemPerPage of zero or less gives 0. Neither derived property is a data
				// member.
				return (_itemPerPage <= 0 ? 0 : (int)(_firstRecord / _itemPerPage));
			}
        }

        public int TotalPages
        {
			get
			{
				if(_itemPerPage <=0)
					return 1;
				// Rounds up: TotalRecords 45 with 20 per page gives 2, plus 1 for the remainder,
				// so 3 pages; exactly 40 gives 2.
				return (int)(_totalRecords / _itemPerPage ) + ( _totalRecords % _itemPerPage == 0 ? 0 : 1);
			}
        }

        [DataMember()]
        public List<T> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        List<object> ISearchResults.Items
        {
            get
            {
                // Builds a new List<object> on every read, so changes to it never reach Items.
                return Items.ConvertAll<object>(delegate(T target) { return target; } );
            }
        }

        [DataMember()]
        public List<string> Headers
        {
            get
            {
                return this._headers;
            }
            set
            {
                this._headers = value;
            }
        }

        #endregion
        #endregion
    }


    [Serializable()]
    public class SearchResults : SearchResults<object[]>
    {

    }



}
