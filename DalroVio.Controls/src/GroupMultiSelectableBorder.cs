/*
 * Sets IsSelected only when the supplied list contains ItemToSelect, and answers the selection
 * holder's request for items with nothing.
 */
using System.Collections;

namespace DalroVio.Controls;

public class GroupMultiSelectableBorder : MultiSelectableBorder
{
    protected override void SelectionHolder_EnsureSelectionItems(object sender, EnsureSelectionItemsEventArgs e)
    {
    }

    protected override void UpdateIsSelected(IList? list)
    {
        if (list is null) return;

        var item = ItemToSelect;
        IsSelected = item is not null && list.Contains(item);
    }
}
