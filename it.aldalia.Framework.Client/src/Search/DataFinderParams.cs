/*
 * Carries the parameters of one data search: a client search id, filters, sort properties, a page
 * number, a page size and a culture stored as an int.
 */
using System;
using System.Collections.Generic;
using it.aldalia.Framework.Commons.Search;

namespace it.aldalia.Framework.Client.Search
{
	/// <summary>
	/// Description of DataFinderParams.
	/// </summary>
	public class DataFinderParams
	{
		/// <summary>
		/// The lists start empty so filters and sorts can be added directly, while the ints stay 0
		/// and the id stays Guid.Empty until set.
		/// </summary>
		public DataFinderParams()
		{
			Filters = new List<IFilter>();
			SortProperties = new List<ISortProperty>();
		}
		#region Private variables
		private Guid clientSearchId;
		private List<IFilter> filters;	
		private List<ISortProperty> sortProperties;
		private int currentPage;
		private int itemPerPage;
		private int culture;
		#endregion
		
		#region Public properties
		public Guid ClientSearchId {
			get { return clientSearchId; }
			set { clientSearchId = value; }
		}
		
		public List<IFilter> Filters {
			get { return filters; }
			set { filters = value; }
		}

		public List<ISortProperty> SortProperties {
			get { return sortProperties; }
			set { sortProperties = value; }
		}
		
		public int CurrentPage {
			get { return currentPage; }
			set { currentPage = value; }
		}
		
		public int ItemPerPage {
			get { return itemPerPage; }
			set { itemPerPage = value; }
		}
		
		public int Culture {
			get { return culture; }
			set { culture = value; }
		}
		#endregion				
	}
}
