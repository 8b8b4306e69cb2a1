using System.Collections.Specialized;
using DalroVio.MVVM;
using DalroVio.MVVM.Enums;
using DalroVio.MVVM.Extensions;
using Xunit;

namespace Armonia.Tests.Mvvm;

public class MvvmCollectionAndDockingTests
{
    [Fact]
    public void RangeChanges_AreAnnouncedAsOneReset_AfterCountAndIndexer()
    {
        var list = new ThreadSafeBindableCollection<int>(new[] { 1 });
        var notices = new List<string>();
        list.PropertyChanged += (s, e) => notices.Add(e.PropertyName);
        list.CollectionChanged += (s, e) => notices.Add(e.Action.ToString());

        list.AddRange(new[] { 2, 3 });
        list.RemoveRange(new[] { 1, 3 });

        Assert.Equal(new[] { 2 }, list);
        Assert.Equal(new[] { "Count", "Item[]", "Reset", "Count", "Item[]", "Reset" }, notices);
    }

    [Theory]
    [InlineData(DockingMode.Floating, DockingRules.All, DockingMode.Floating)]
    [InlineData(DockingMode.Floating, DockingRules.Docked | DockingRules.Tabbed, DockingMode.Docked)]
    [InlineData(DockingMode.Docked, DockingRules.Tabbed | DockingRules.Floating, DockingMode.Tabbed)]
    [InlineData(DockingMode.Tabbed, DockingRules.Floating, DockingMode.Floating)]
    // Document is the tabbed mode; AutoHideDock has no rule bit of its own and falls back to the first allowed mode.
    [InlineData(DockingMode.Document, DockingRules.Tabbed, DockingMode.Tabbed)]
    [InlineData(DockingMode.AutoHideDock, DockingRules.All, DockingMode.Docked)]
    public void DockingMode_IsCoercedToTheFirstModeTheRulesAllow(DockingMode mode, DockingRules rules, DockingMode expected)
    {
        Assert.Equal(expected, mode.Coerce(rules));
    }

    [Fact]
    public void Rules_WithNoMode_CannotGiveAMode()
    {
        Assert.Throws<InvalidOperationException>(() => DockingMode.Docked.Coerce(0));
    }
}
