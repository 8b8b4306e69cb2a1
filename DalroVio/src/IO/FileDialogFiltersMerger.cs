using System.Collections.Generic;

namespace DalroVio.IO
{
	/// <summary>
	/// Joins the filters of several handlers into one file dialog filter.
	/// </summary>
	public delegate string FileDialogFiltersMerger(IEnumerable<string> dialogFilters);
}
