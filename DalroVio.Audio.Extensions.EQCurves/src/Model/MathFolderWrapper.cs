/*
 * Wraps a folder list item and mirrors its sub-items as a bindable list of math wrappers. Any
 * change to the folder's sub-items discards the current wrappers and rebuilds the list from all
 * sub-items, whatever the change was. Disposal detaches from the folder's change event, so later
 * changes no longer reach this wrapper, and then disposes each sub-wrapper.
 */
using System.Linq;
using Caliburn.Micro;
using DalroVio.BaseImplementations;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.EQCurves.Model;

public class MathFolderWrapper : BaseMathWrapper<FolderListItem>
{
    public BindableCollection<BaseMathWrapper> SubElements { get; private set; }

    public MathFolderWrapper(FolderListItem itemToWrap) : base(itemToWrap)
    {
        SubElements = new BindableCollection<BaseMathWrapper>();
        itemToWrap.SubItems.CollectionChanged += SubItems_CollectionChanged;
        SubElements.AddRange(WrappedItem.SubItems.Select(x => x.GetMathWrapper()));
    }

    private void SubItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        SubElements.DisposeAllThenClear();
        SubElements.AddRange(WrappedItem.SubItems.Select(x => x.GetMathWrapper()));
    }

    protected override void DisposeManagedResources()
    {
        WrappedItem.SubItems.CollectionChanged -= SubItems_CollectionChanged;
        SubElements.ForEach(x => x.Dispose());
        base.DisposeManagedResources();
    }
}
