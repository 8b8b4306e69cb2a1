/*
 * Delegate type that takes no arguments and returns a list of search filters.
 */
using System.Collections.Generic;
using it.aldalia.Framework.Commons.Search;

namespace it.aldalia.Framework.Client {
    public delegate List<IFilter> FilterGetter();
}
