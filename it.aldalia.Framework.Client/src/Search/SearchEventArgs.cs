/*
 * Event arguments carrying the DataFinderParams of a search, supplied in the constructor and
 * replaceable through the setter.
 */
using System;

namespace it.aldalia.Framework.Client.Search
{
	/// <summary>
	/// Description of SearchEventArgs.
	/// </summary>
	public class SearchEventArgs:EventArgs
	{
		private DataFinderParams finderData;
		
		public DataFinderParams FinderData {
			get { return finderData; }
			set { finderData = value; }
		}
		
		public SearchEventArgs(DataFinderParams finderData)
		{
			this.finderData = finderData;
		}
	}
}
