using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;
using System;

namespace Armonia.UI.Ribbon
{
    using Caliburn.Micro;
    using DalroVio.ComponentModel;

    /// <summary>
    /// Selects how an item container arranges its items, assigned through
    /// IRibbonItemContainer.Layout.
    /// </summary>
    public enum LayoutVariant
    {
        /// <summary>
        /// Collapsible.
        /// </summary>
        Collapsible,

        /// <summary>
        /// Linear.
        /// </summary>
        Linear,

        /// <summary>
        /// Grid (the layout Armonia.Workspace's layout ribbon group gives its small-icon containers; value not given by the sources).
        /// </summary>
        Grid
    }

    /// <summary>
    /// Defines a ribbon element that can be displayed in other containers as a quick
    /// access item.
    /// </summary>
    public interface ICanBeQuickItem
    {
        event EventHandler<ValueChangedEventArgs<bool>> IsQuickItemChanged;

        bool IsQuickItem { get; set; }

        /// <summary>
        /// Typed as IComparable so any comparable value can rank quick items.
        /// </summary>
        IComparable QuickItemPriority { get; set; }
    }

    public interface ICanBeDefaultQuickItem : ICanBeQuickItem
    {
        /// <summary>
        /// Kept separate from IsQuickItemChanged so the default status and the current status can
        /// change independently.
        /// </summary>
        event EventHandler<ValueChangedEventArgs<bool>> IsDefaultQuickItemChanged;

        bool IsDefaultQuickItem { get; set; }
    }

    public interface IRibbon : IChild<Shell.IShell>, IParent<IRibbonSection>,
        IHaveImageResource
    {
        BindableCollection<IRibbonSection> Sections { get; }

        Menu.IMenu Menu { get; }

        bool IsMinimized { get; set; }
    }

    public interface IRibbonSection : IHaveDisplayName, IHaveDescription,
        IChild<IRibbon>, IParent<IRibbonGroup>, IUnique, IHavePriority, IChild
    {
        BindableCollection<IRibbonGroup> Groups { get; }
    }

    public interface IRibbonGroup : IHaveDisplayName, IHaveDescription, IParent<IRibbonItem>,
        IUnique, IChild<IRibbonSection>, IHavePriority, IChild
    {
        BindableCollection<IRibbonItem> Items { get; }
    }

    /// <summary>
    /// A container is itself an IRibbonItem, so containers can be nested inside groups or inside
    /// other containers.
    /// </summary>
    public interface IRibbonItemContainer : IRibbonItem, IHaveDisplayName, IHaveDescription, IChild,
        IParent<IRibbonItem>, IUnique, IHavePriority, IHaveImageResource, IHaveImageSizeHint
    {
        BindableCollection<IRibbonItem> Items { get; }

        LayoutVariant Layout { get; set; }
    }
}
