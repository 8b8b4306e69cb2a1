using System.Collections.Generic;

namespace DalroVio.Controls.Layout
{
    /// <summary>
    /// A view model that owns the list its view shows, so a restored layout can refill that list when
    /// the view's own property cannot be written.
    /// </summary>
    public interface IListProvider
    {
        IList<object> ItemsSource { get; }
    }
}
