using System.Collections.Specialized;
using DalroVio.Controls;
using Xunit;

namespace Armonia.Tests.Controls;

public class SelectionTests
{
    // A selection holder hands these arguments to the borders before selecting; a border widens the
    // selection, and the holder selects only when SelectionModified says the list changed.
    [Fact]
    public void EnsureSelectionItems_TracksRealChangesOnly()
    {
        var source = new List<object> { "way1" };
        var args = new EnsureSelectionItemsEventArgs(source, NotifyCollectionChangedAction.Add);
        source.Add("ignored");

        args.AddItems(new object[] { "way1" });
        Assert.False(args.SelectionModified);

        args.AddItems(new object[] { "way1", "way2" });
        Assert.True(args.SelectionModified);
        Assert.Equal(new object[] { "way1", "way2" }, args.Items);

        args.ResetSelectionModified();
        args.RemoveItems(new object[] { "absent" });
        Assert.False(args.SelectionModified);
        args.RemoveItems(new object[] { "way1" });
        Assert.True(args.SelectionModified);
        Assert.Equal(new object[] { "way2" }, args.Items);
    }
}
