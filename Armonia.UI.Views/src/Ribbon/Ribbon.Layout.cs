/*
 * Nested helper types for the ribbon's quick access toolbar and its right-click menu. Three
 * read-only observable lists walk the ribbon model's menu items and sections breadth-first. They
 * register weak collection-changed listeners on each collection they reach through menu items,
 * sections, groups and item containers, so additions, removals and resets in that tree keep them
 * current. One list holds every item that can be a quick item, one only those whose IsQuickItem is
 * true, and one those flagged as default quick items. The last two also follow each item's flag
 * through the two WeakEventManager subclasses, while small menu item classes change the flags,
 * move the toolbar or minimize the ribbon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Serialization;
using Armonia.UI.Menu;
using Armonia.UI.Ribbon;
using Caliburn.Micro;
using Divelements.SandRibbon;
using DalroVio.Collections.ObjectModel;
using DalroVio.ComponentModel;
using DalroVio.Controls.Converters;
using DalroVio.MVVM;
using DalroVio.Windows;
using DalroVio.Windows.Data;
using DalroVio.Xml.Serialization;
using IMenuItem = Armonia.UI.Menu.IMenuItem;
using MenuItem = Divelements.SandRibbon.MenuItem;
using Separator = System.Windows.Controls.Separator;

namespace Armonia.UI.Views.Ribbon
{
    partial class Ribbon
    {
        /// <summary>
        /// Menu entry that puts one item on the quick access toolbar by setting its IsQuickItem to
        /// true when activated; its text follows the ribbon's
        /// LanguageStrings.AddToQuickAccessToolBar value.
        /// </summary>
        private class AddToQuickAccessToolBarMenuItem : MenuItem
        {
            /// <summary>
            /// Weak, so a context menu that is still referenced does not keep the view model item
            /// alive; if the item has been collected, activation does nothing.
            /// </summary>
            private readonly WeakReference<ICanBeQuickItem> m_Reference;

            public AddToQuickAccessToolBarMenuItem(Ribbon ribbon, ICanBeQuickItem item)
            {
                m_Reference = new WeakReference<ICanBeQuickItem>(item);
                // The path is resolved against the ribbon itself rather than the menu's data
                // context, and OneWay lets the label follow later changes to the strings.
                var binding = new Binding("LanguageStrings.AddToQuickAccessToolBar")
                {
                    Source = ribbon,
                    Mode = BindingMode.OneWay
                };

                SetBinding(MenuItem.TextProperty, binding);
            }

            protected override void OnActivate(ActivateEventArgs e)
            {
                // The base activation runs first; the flag change follows it.
                base.OnActivate(e);

                ICanBeQuickItem target;
                if (m_Reference.TryGetTarget(out target))
                {
                    // Setting the flag raises IsQuickItemChanged, which QuickItemsCollection
                    // receives through its weak listener and uses to add the item to the toolbar
                    // list.
                    target.IsQuickItem = true;
                }
            }
        }

        /// <summary>
        /// Weak event manager for ICanBeDefaultQuickItem.IsDefaultQuickItemChanged, so
        /// DefaultQuickItemsCollection can listen to many items without those items holding it
        /// alive.
        /// </summary>
        public class IsDefaultQuickItemChangedWeakEventManager : WeakEventManager
        {
            public static IsDefaultQuickItemChangedWeakEventManager CurrentManager
            {
                get
                {
                    // WPF keeps one manager instance per manager type in its own table; the first
                    // access creates and registers it, and later accesses get that same instance
                    // back.
                    var manager = (IsDefaultQuickItemChangedWeakEventManager)GetCurrentManager(typeof(IsDefaultQuickItemChangedWeakEventManager));
                    if (manager == null)
                    {
                        SetCurrentManager(typeof(IsDefaultQuickItemChangedWeakEventManager), manager = new IsDefaultQuickItemChangedWeakEventManager());
                    }

                    return manager;
                }
            }

            /// <summary>
            /// The base calls StartListening for a source when its first listener is added, and
            /// DeliverEvent later hands the event to every listener registered for that source.
            /// </summary>
            public static void AddListener(ICanBeDefaultQuickItem source, IWeakEventListener listener)
            {
                CurrentManager.ProtectedAddListener(source, listener);
            }

            /// <summary>
            /// When the last listener for a source is removed, the base calls StopListening, which
            /// detaches the handler from the item's event.
            /// </summary>
            public new static void RemoveListener(ICanBeDefaultQuickItem source, IWeakEventListener listener)
            {
                CurrentManager.ProtectedRemoveListener(source, listener);
            }

            protected IsDefaultQuickItemChangedWeakEventManager()
                : base()
            {
            }

            protected override void StartListening(object source)
            {
                ((ICanBeDefaultQuickItem)source).IsDefaultQuickItemChanged += OnEventFired;
            }

            protected virtual void OnEventFired(object sender, EventArgs e)
            {
                // Forwards to the listeners registered for the sender; each receives this
                // manager's type in ReceiveWeakEvent, which is how the collections tell this event
                // from collection changes.
                DeliverEvent(sender, e);
            }

            protected override void StopListening(object source)
            {
                ((ICanBeDefaultQuickItem)source).IsDefaultQuickItemChanged -= OnEventFired;
            }
        }

        /// <summary>
        /// Same pattern as the default-quick-item manager, for ICanBeQuickItem.IsQuickItemChanged;
        /// QuickItemsCollection is its listener.
        /// </summary>
        public class IsQuickItemChangedWeakEventManager : WeakEventManager
        {
            public static IsQuickItemChangedWeakEventManager CurrentManager
            {
                get
                {
                    var manager = (IsQuickItemChangedWeakEventManager)GetCurrentManager(typeof(IsQuickItemChangedWeakEventManager));
                    if (manager == null)
                    {
                        SetCurrentManager(typeof(IsQuickItemChangedWeakEventManager), manager = new IsQuickItemChangedWeakEventManager());
                    }

                    return manager;
                }
            }

            /// <summary>
            /// Adding the same listener for a source more than once is handled by the base manager,
            /// not here.
            /// </summary>
            public static void AddListener(ICanBeQuickItem source, IWeakEventListener listener)
            {
                CurrentManager.ProtectedAddListener(source, listener);
            }

            public new static void RemoveListener(ICanBeQuickItem source, IWeakEventListener listener)
            {
                CurrentManager.ProtectedRemoveListener(source, listener);
            }

            protected IsQuickItemChangedWeakEventManager()
                : base()
            {
            }

            /// <summary>
            /// Called by the base manager once a source gets its first listener; the handler is
            /// this manager's own method, so the item references the manager rather than the
            /// listening collection.
            /// </summary>
            protected override void StartListening(object source)
            {
                ((ICanBeQuickItem)source).IsQuickItemChanged += OnEventFired;
            }

            /// <summary>
            /// Listeners cast the args to ValueChangedEventArgs&lt;bool&gt;, so the item's event
            /// has to be raised with that type.
            /// </summary>
            protected virtual void OnEventFired(object sender, EventArgs e)
            {
                DeliverEvent(sender, e);
            }

            /// <summary>
            /// Paired with StartListening; the base calls it when the last listener for the source
            /// is removed.
            /// </summary>
            protected override void StopListening(object source)
            {
                ((ICanBeQuickItem)source).IsQuickItemChanged -= OnEventFired;
            }
        }

        /// <summary>
        /// Check-style menu entry that runs SandRibbon's toggle-minimize command on the ribbon,
        /// with its check mark following the ribbon's IsMinimized.
        /// </summary>
        private class MinimizeTheRibbonMenuItem : MenuItem
        {
            public MinimizeTheRibbonMenuItem(Ribbon ribbon)
            {
                // The command is routed to the ribbon through CommandTarget, so the menu does not
                // need to be inside the ribbon's element tree for the command to reach it.
                Command = Divelements.SandRibbon.Ribbon.ToggleMinimizeCommand;
                CommandTarget = ribbon;
                InputGestureText = " ";
                // Label text comes from the ribbon's LanguageStrings and follows changes to it.
                var binding = new Binding("LanguageStrings.MinimizeTheRibbon")
                {
                    Source = ribbon,
                    Mode = BindingMode.OneWay
                };
                SetBinding(TextProperty, binding);

                // A second binding on the same ribbon, this time to the IsMinimized dependency
                // property, so the entry shows as checked while the ribbon is minimized.
                binding = new Binding
                {
                    Source = ribbon,
                    Mode = BindingMode.OneWay,
                    Path = new PropertyPath(Divelements.SandRibbon.Ribbon.IsMinimizedProperty)
                };
                // OneWay means checking the entry does not write back to IsMinimized; only the
                // command changes it.
                SetBinding(IsCheckedProperty, binding);
            }

        }

        /// <summary>
        /// Quick item settings read from the layout file for one item's Guid, held until an item
        /// with that Guid is found in the ribbon and the values are applied to it.
        /// </summary>
        private class QuickItemCache
        {
            /// <summary>
            /// Saved IsQuickItem value; false when the file's attribute was missing or did not
            /// parse.
            /// </summary>
            public readonly bool IsVisible;

            /// <summary>
            /// Saved ordering value, or null when the file held no priority or its type could not
            /// be resolved.
            /// </summary>
            public readonly IComparable Priority;

            public QuickItemCache(bool isVisible, IComparable priority)
            {
                IsVisible = isVisible;
                Priority = priority;
            }
        }

        /// <summary>
        /// Menu entry that takes one item off the quick access toolbar; the counterpart of the add
        /// entry, with the same weak reference and binding setup.
        /// </summary>
        private class RemoveFromQuickAccessToolBarMenuItem : MenuItem
        {
            private readonly WeakReference<ICanBeQuickItem> m_Reference;

            public RemoveFromQuickAccessToolBarMenuItem(Ribbon ribbon, ICanBeQuickItem item)
            {
                m_Reference = new WeakReference<ICanBeQuickItem>(item);
                var binding = new Binding("LanguageStrings.RemoveFromQuickAccessToolBar")
                {
                    Source = ribbon,
                    Mode = BindingMode.OneWay
                };

                SetBinding(MenuItem.TextProperty, binding);
            }

            protected override void OnActivate(ActivateEventArgs e)
            {
                base.OnActivate(e);

                ICanBeQuickItem target;
                if (m_Reference.TryGetTarget(out target))
                {
                    // Setting the flag to false makes QuickItemsCollection remove the item and
                    // clear its QuickItemPriority.
                    target.IsQuickItem = false;
                }
            }
        }

        /// <summary>
        /// Menu entry that moves the quick access toolbar to the other side of the ribbon. The
        /// label and command are chosen once, from the position at construction. For example, a
        /// toolbar that is Above gets the "below" text and ShowToolBarBelowRibbonCommand. A fresh
        /// instance is built each time the context menu opens, so the entry matches the current
        /// position.
        /// </summary>
        private class ToggleToolBarPositionMenuItem : MenuItem
        {
            public ToggleToolBarPositionMenuItem(Ribbon ribbon)
            {
                CommandTarget = ribbon;
                Binding binding;

                // Any position other than Above takes the else branch and offers moving the
                // toolbar above.
                if (ribbon.ToolBarPosition == ToolBarPosition.Above)
                {
                    binding = new Binding("LanguageStrings.ShowQuickAccessToolBarBelowTheRibbon")
                    {
                        Source = ribbon,
                        Mode = BindingMode.OneWay
                    };
                    Command = Divelements.SandRibbon.Ribbon.ShowToolBarBelowRibbonCommand;
                }
                else
                {
                    binding = new Binding("LanguageStrings.ShowQuickAccessToolBarAboveTheRibbon")
                    {
                        Source = ribbon,
                        Mode = BindingMode.OneWay
                    };
                    Command = Divelements.SandRibbon.Ribbon.ShowToolBarAboveRibbonCommand;
                }

                SetBinding(TextProperty, binding);
            }
        }

        /// <summary>
        /// SandRibbon menu whose item containers are plain ContentPresenters, and which restyles
        /// separators found inside them with the SandRibbon menu separator style.
        /// </summary>
        private class CustomMenu : Divelements.SandRibbon.Menu
        {
            protected override DependencyObject GetContainerForItemOverride()
            {
                // Needed to customize the separator style
                return new ContentPresenter();
            }

            /// <summary>
            /// The style is applied on the presenter's first Loaded event, because the presenter's
            /// child elements are looked up only then.
            /// </summary>
            protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
            {
                base.PrepareContainerForItemOverride(element, item);
                var contentPresenter = element as ContentPresenter;
                if (contentPresenter != null)
                {
                    RoutedEventHandler loaded = null;
                    // The handler refers to itself through the captured variable so it can
                    // unsubscribe on first use, which makes it run at most once per presenter.
                    loaded = new RoutedEventHandler((s, e) =>
                    {
                        var presenter = (ContentPresenter)s;
                        presenter.Loaded -= loaded;
                        // If no Separator is found the presenter is left as it is, so
                        // non-separator items are unaffected.
                        var descendant = presenter.FindChild<Separator>(null, 1);
                        if (descendant != null)
                        {
                            // A resource reference, not a fixed style, so the separator follows
                            // the key if the resource is replaced later.
                            descendant.SetResourceReference(StyleProperty, Divelements.SandRibbon.Menu.SeparatorStyleKey);
                        }
                    });
                    contentPresenter.Loaded += loaded;
                }
            }
        }

        /// <summary>
        /// Flat, read-only list of every ICanBeQuickItem found under the ribbon model's menu items
        /// and sections, kept in step with changes anywhere in that tree. Ribbon.cs uses it to save
        /// the layout and to apply cached layout values to newly found items.
        /// </summary>
        private class PotentialQuickItemsCollection : SimpleReadOnlyObservableCollection<ICanBeQuickItem>, IWeakEventListener, IDisposable
        {
            /// <summary>
            /// Weak so this list does not keep the ribbon model alive; set to null by Dispose,
            /// after which Reset handling falls back to the sender.
            /// </summary>
            private readonly WeakReference m_RibbonReference;

            /// <summary>
            /// Maps a tree node to the child collection to descend into. The checks run in order,
            /// so a node that is both a menu item and a group is walked through its menu item
            /// Items. Nodes of any other type are leaves.
            /// </summary>
            private static bool IsMonitorable(object item, out INotifyCollectionChanged collection)
            {
                collection = null;
                if (item is IMenuItem)
                {
                    collection = ((IMenuItem)item).Items;
                }
                else if (item is IRibbonSection)
                {
                    collection = ((IRibbonSection)item).Groups;
                }
                else if (item is IRibbonGroup)
                {
                    collection = ((IRibbonGroup)item).Items;
                }
                else if (item is IRibbonItemContainer)
                {
                    collection = ((IRibbonItemContainer)item).Items;
                }

                // Children are later enumerated by casting the collection to IEnumerable, so each
                // of these properties has to be enumerable as well.
                return collection != null;
            }

            public PotentialQuickItemsCollection(IRibbon ribbon)
                : base(new SimpleObservableCollection<ICanBeQuickItem>())
            {
                // The tree is walked and listeners attached before the weak reference is stored.
                AddPotentialChildren(ribbon);
                m_RibbonReference = new WeakReference(ribbon);
            }

            /// <summary>
            /// Unhooks the weak listeners and clears the list; a second call does nothing because
            /// the ribbon reference is already cleared.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            #region IWeakEventListener Members

            /// <summary>
            /// Only collection change events are handled here; any other manager type returns
            /// false.
            /// </summary>
            bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
            {
                if (managerType == typeof(CollectionChangedEventManager))
                {
                    OnCollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
                    return true;
                }

                return false;
            }

            #endregion

            private void AddPotentialChildren(IRibbon ribbon)
            {
                // The two roots get listeners here because the walk below only subscribes to
                // collections that belong to nodes inside them.
                CollectionChangedEventManager.AddListener(ribbon.Menu.Items, this);
                CollectionChangedEventManager.AddListener(ribbon.Sections, this);
                AddPotentialChildren(ribbon.Menu.Items);
                AddPotentialChildren(ribbon.Sections);
            }

            /// <summary>
            /// Breadth-first walk of each item's subtree: every reachable child collection gets a
            /// listener and every node that is an ICanBeQuickItem is appended. For example, a
            /// section with one group of two buttons subscribes to the section's Groups and the
            /// group's Items, then adds whichever of the four nodes are quick items.
            /// </summary>
            private void AddPotentialChildren(IEnumerable items)
            {
                foreach (var item in items)
                {
                    // A fresh queue per top-level item; the whole subtree of one item is finished
                    // before the next starts.
                    var queue = new Queue<object>();
                    queue.Enqueue(item);
                    while (queue.Count > 0)
                    {
                        var current = queue.Dequeue();
                        INotifyCollectionChanged collection;
                        // A node can be both a container and a quick item; it is then descended
                        // into and also added.
                        if (IsMonitorable(current, out collection))
                        {
                            CollectionChangedEventManager.AddListener(collection, this);
                            foreach (var childItem in (IEnumerable)collection)
                            {
                                queue.Enqueue(childItem);
                            }
                        }

                        // Added after its children were queued, so within a subtree nodes appear
                        // in breadth-first order.
                        var potentialQuickAccessItem = current as ICanBeQuickItem;
                        if (potentialQuickAccessItem != null)
                        {
                            AddItem(potentialQuickAccessItem);
                        }
                    }
                }
            }

            /// <summary>
            /// Appends without a duplicate check; an item reached twice is listed twice.
            /// </summary>
            private void AddItem(ICanBeQuickItem item)
            {
                Items.Add(item);
            }

            /// <summary>
            /// Mirror of the add walk: detaches listeners from every reachable child collection and
            /// removes every quick item found in the subtree. The walk reads the items' current
            /// children, so it only matches what was added if the subtree has not changed since.
            /// </summary>
            private void RemovePotentialChildren(IEnumerable items)
            {
                foreach (var item in items)
                {
                    var queue = new Queue<object>();
                    queue.Enqueue(item);
                    while (queue.Count > 0)
                    {
                        var current = queue.Dequeue();
                        INotifyCollectionChanged collection;
                        if (IsMonitorable(current, out collection))
                        {
                            CollectionChangedEventManager.RemoveListener(collection, this);
                            foreach (var childItem in (IEnumerable)collection)
                            {
                                queue.Enqueue(childItem);
                            }
                        }

                        ICanBeQuickItem potentialQuickAccessItem = current as ICanBeQuickItem;
                        if (potentialQuickAccessItem != null)
                        {
                            RemoveItem(potentialQuickAccessItem);
                        }
                    }
                }
            }

            /// <summary>
            /// Removes one occurrence of the item from the list.
            /// </summary>
            private void RemoveItem(ICanBeQuickItem item)
            {
                Items.Remove(item);
            }

            /// <summary>
            /// After a Reset the sender's former children can no longer be enumerated. The whole
            /// list, not only the sender's part, is removed, and then the whole ribbon is walked
            /// again. Other actions remove OldItems and then add NewItems, so a
            /// Move removes and re-adds the same items.
            /// </summary>
            private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    // The ribbon can be null here once it has been collected or this list
                    // disposed.
                    var ribbon = m_RibbonReference.Target as IRibbon;
                    if (ribbon != null)
                    {
                        RemovePotentialChildren(ribbon.Menu.Items);
                        RemovePotentialChildren(ribbon.Sections);
                    }

                    // Entries still in the list are walked from themselves, catching items that
                    // were not reached through the ribbon's current tree.
                    RemovePotentialChildren(Items.ToArray());
                    if (ribbon != null)
                    {
                        AddPotentialChildren(ribbon.Menu.Items);
                        AddPotentialChildren(ribbon.Sections);
                    }
                    else
                    {
                        // Without a ribbon only the collection that raised the Reset is walked
                        // again; its listener stays in place since removing it happens only
                        // through the ribbon walk.
                        AddPotentialChildren((IEnumerable)sender);
                    }
                }
                else
                {
                    // Replace events carry both lists, so the old items are removed before the new
                    // ones are added.
                    if (e.OldItems != null)
                    {
                        RemovePotentialChildren(e.OldItems);
                    }

                    if (e.NewItems != null)
                    {
                        AddPotentialChildren(e.NewItems);
                    }
                }
            }

            /// <summary>
            /// Only the disposing path does work; the finalizer's call with false leaves the weak
            /// registrations to the managers.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // If the ribbon has already been collected, nothing is unhooked and the list
                    // keeps its contents.
                    var ribbon = m_RibbonReference.Target as IRibbon;
                    if (ribbon != null)
                    {
                        CollectionChangedEventManager.RemoveListener(ribbon.Menu.Items, this);
                        CollectionChangedEventManager.RemoveListener(ribbon.Sections, this);
                        // A copy is walked because RemoveItem changes the list during the walk.
                        RemovePotentialChildren(Items.ToArray());
                        // Clearing the target makes a later Dispose a no-op and stops Reset
                        // handling from walking the ribbon again.
                        m_RibbonReference.Target = null;
                    }
                }
            }

            #region Finalizer

            ~PotentialQuickItemsCollection()
            {
                Dispose(false);
            }

            #endregion
        }

        /// <summary>
        /// Read-only list of the items currently shown on the quick access toolbar, that is, the
        /// tree's ICanBeQuickItem nodes whose IsQuickItem is true. It uses the same tree walk and
        /// collection listeners as the potential list, and also listens weakly to every potential
        /// item's IsQuickItemChanged so items join and leave as their flag flips. Bound through the
        /// ribbon's QuickItemsSource.
        /// </summary>
        private class QuickItemsCollection : SimpleReadOnlyObservableCollection<ICanBeQuickItem>, IWeakEventListener, IDisposable
        {
            private readonly WeakReference m_RibbonReference;

            private static bool IsMonitorable(object item, out INotifyCollectionChanged collection)
            {
                collection = null;
                if (item is IMenuItem)
                {
                    collection = ((IMenuItem)item).Items;
                }
                else if (item is IRibbonSection)
                {
                    collection = ((IRibbonSection)item).Groups;
                }
                else if (item is IRibbonGroup)
                {
                    collection = ((IRibbonGroup)item).Items;
                }
                else if (item is IRibbonItemContainer)
                {
                    collection = ((IRibbonItemContainer)item).Items;
                }

                return collection != null;
            }

            /// <summary>
            /// Existing quick items get a priority and are listed during construction, before any
            /// flag change is observed.
            /// </summary>
            public QuickItemsCollection(IRibbon ribbon)
                : base(new SimpleObservableCollection<ICanBeQuickItem>())
            {
                AddPotentialChildren(ribbon);
                m_RibbonReference = new WeakReference(ribbon);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            #region IWeakEventListener Members

            bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
            {
                if (managerType == typeof(CollectionChangedEventManager))
                {
                    OnCollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
                    return true;
                }

                // Flag changes from any item in the tree arrive here through the weak event
                // manager.
                if (managerType == typeof(IsQuickItemChangedWeakEventManager))
                {
                    OnItemIsQuickItemChanged(sender, (ValueChangedEventArgs<bool>)e);
                    return true;
                }

                return false;
            }

            #endregion

            /// <summary>
            /// Adds or removes one item as its IsQuickItem flag changes; the args carry the new
            /// flag value.
            /// </summary>
            private void OnItemIsQuickItemChanged(object sender, ValueChangedEventArgs<bool> e)
            {
                var item = (ICanBeQuickItem)sender;
                if (e.NewValue)
                {
                    // An item that already carries a priority, for example one restored from the
                    // saved layout, keeps it; otherwise the current time is used. DateTime is
                    // IComparable, so later additions order after earlier ones.
                    if (item.QuickItemPriority == null)
                    {
                        item.QuickItemPriority = DateTime.Now;
                    }

                    // No check against an existing entry; the item is appended each time a true
                    // value arrives.
                    Items.Add(item);
                }
                else
                {
                    Items.Remove(item);
                    // Clearing the priority means that adding the item again later stamps a new
                    // time and places it after the items already there.
                    item.QuickItemPriority = null;
                }
            }

            private void AddPotentialChildren(IRibbon ribbon)
            {
                CollectionChangedEventManager.AddListener(ribbon.Menu.Items, this);
                CollectionChangedEventManager.AddListener(ribbon.Sections, this);
                AddPotentialChildren(ribbon.Menu.Items);
                AddPotentialChildren(ribbon.Sections);
            }

            /// <summary>
            /// Same breadth-first walk as in the potential list; every ICanBeQuickItem found goes
            /// through AddItem, which decides whether it is listed.
            /// </summary>
            private void AddPotentialChildren(IEnumerable items)
            {
                foreach (var item in items)
                {
                    var queue = new Queue<object>();
                    queue.Enqueue(item);
                    while (queue.Count > 0)
                    {
                        var current = queue.Dequeue();
                        INotifyCollectionChanged collection;
                        if (IsMonitorable(current, out collection))
                        {
                            CollectionChangedEventManager.AddListener(collection, this);
                            foreach (var childItem in (IEnumerable)collection)
                            {
                                queue.Enqueue(childItem);
                            }
                        }

                        var potentialQuickAccessItem = current as ICanBeQuickItem;
                        if (potentialQuickAccessItem != null)
                        {
                            AddItem(potentialQuickAccessItem);
                        }
                    }
                }
            }

            /// <summary>
            /// Lists the item only when IsQuickItem is already true, but subscribes in either case,
            /// so an item that is off now can be switched on later.
            /// </summary>
            private void AddItem(ICanBeQuickItem item)
            {
                if (item.IsQuickItem)
                {
                    // Same rule as in the flag-change handler: an existing priority wins, a
                    // missing one becomes the current time.
                    if (item.QuickItemPriority == null)
                    {
                        item.QuickItemPriority = DateTime.Now;
                    }

                    Items.Add(item);
                }

                // The subscription is per item and removed again in RemoveItem, keeping the two
                // walks paired.
                IsQuickItemChangedWeakEventManager.AddListener(item, this);
            }

            /// <summary>
            /// Mirror of the add walk: detaches from every reachable child collection and drops
            /// each quick item with its flag subscription.
            /// </summary>
            private void RemovePotentialChildren(IEnumerable items)
            {
                foreach (var item in items)
                {
                    var queue = new Queue<object>();
                    queue.Enqueue(item);
                    while (queue.Count > 0)
                    {
                        var current = queue.Dequeue();
                        INotifyCollectionChanged collection;
                        if (IsMonitorable(current, out collection))
                        {
                            CollectionChangedEventManager.RemoveListener(collection, this);
                            foreach (var childItem in (IEnumerable)collection)
                            {
                                queue.Enqueue(childItem);
                            }
                        }

                        ICanBeQuickItem potentialQuickAccessItem = current as ICanBeQuickItem;
                        if (potentialQuickAccessItem != null)
                        {
                            RemoveItem(potentialQuickAccessItem);
                        }
                    }
                }
            }

            private void RemoveItem(ICanBeQuickItem item)
            {
                // Unsubscribing first means no flag change is handled for an item that is being
                // dropped.
                IsQuickItemChangedWeakEventManager.RemoveListener(item, this);
                Items.Remove(item);
            }

            /// <summary>
            /// Same Reset and add/remove handling as in the potential list; a Reset rebuilds the
            /// whole list from the ribbon's roots.
            /// </summary>
            private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    var ribbon = m_RibbonReference.Target as IRibbon;
                    if (ribbon != null)
                    {
                        RemovePotentialChildren(ribbon.Menu.Items);
                        RemovePotentialChildren(ribbon.Sections);
                    }

                    // Walking the remaining entries detaches their flag listeners even when they
                    // are no longer reachable from the ribbon.
                    RemovePotentialChildren(Items.ToArray());
                    if (ribbon != null)
                    {
                        AddPotentialChildren(ribbon.Menu.Items);
                        AddPotentialChildren(ribbon.Sections);
                    }
                    else
                    {
                        // Only the sender is walked again when the ribbon is gone; items still
                        // under it are listed again if their flag is true.
                        AddPotentialChildren((IEnumerable)sender);
                    }
                }
                else
                {
                    if (e.OldItems != null)
                    {
                        RemovePotentialChildren(e.OldItems);
                    }

                    if (e.NewItems != null)
                    {
                        AddPotentialChildren(e.NewItems);
                    }
                }
            }

            /// <summary>
            /// Releases the root collection listeners and every per-item subscription reachable
            /// from the listed items; runs only once, because the ribbon reference is cleared.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (disposing)
                {
                    var ribbon = m_RibbonReference.Target as IRibbon;
                    if (ribbon != null)
                    {
                        CollectionChangedEventManager.RemoveListener(ribbon.Menu.Items, this);
                        CollectionChangedEventManager.RemoveListener(ribbon.Sections, this);
                        RemovePotentialChildren(Items.ToArray());
                        m_RibbonReference.Target = null;
                    }
                }
            }

            #region Finalizer

            /// <summary>
            /// Does no unhooking; the weak event managers do not keep this list alive.
            /// </summary>
            ~QuickItemsCollection()
            {
                Dispose(false);
            }

            #endregion
        }


        /// <summary>
        /// Read-only list of the tree's ICanBeDefaultQuickItem nodes whose IsDefaultQuickItem is
        /// true, kept current the same way as the quick item list but without any priority
        /// handling. The ribbon's context menu lists these items through DefaultQuickItemsSource.
        /// </summary>
        private class DefaultQuickItemsCollection : SimpleReadOnlyObservableCollection<ICanBeDefaultQuickItem>, IWeakEventListener, IDisposable
        {
            private readonly WeakReference m_RibbonReference;

            private static bool IsMonitorable(object item, out INotifyCollectionChanged collection)
            {
                collection = null;
                if (item is IMenuItem)
                {
                    collection = ((IMenuItem)item).Items;
                }
                else if (item is IRibbonSection)
                {
                    collection = ((IRibbonSection)item).Groups;
                }
                else if (item is IRibbonGroup)
                {
                    collection = ((IRibbonGroup)item).Items;
                }
                else if (item is IRibbonItemContainer)
                {
                    collection = ((IRibbonItemContainer)item).Items;
                }

                return collection != null;
            }

            /// <summary>
            /// Existing default items are listed during construction; later flag changes arrive
            /// through the default-quick-item event manager.
            /// </summary>
            public DefaultQuickItemsCollection(IRibbon ribbon)
                : base(new SimpleObservableCollection<ICanBeDefaultQuickItem>())
            {
                AddPotentialChildren(ribbon);
                m_RibbonReference = new WeakReference(ribbon);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            #region IWeakEventListener Members

            bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
            {
                if (managerType == typeof(CollectionChangedEventManager))
                {
                    OnCollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
                    return true;
                }

                // Flag changes delivered through IsDefaultQuickItemChangedWeakEventManager; the
                // args must be ValueChangedEventArgs<bool>.
                if (managerType == typeof(IsDefaultQuickItemChangedWeakEventManager))
                {
                    OnItemIsDefaultQuickItemChanged(sender, (ValueChangedEventArgs<bool>)e);
                    return true;
                }

                return false;
            }

            #endregion

            /// <summary>
            /// True appends the item, false removes it, with no ordering value involved.
            /// </summary>
            private void OnItemIsDefaultQuickItemChanged(object sender, ValueChangedEventArgs<bool> e)
            {
                var item = (ICanBeDefaultQuickItem)sender;
                if (e.NewValue)
                {
                    Items.Add(item);
                }
                else
                {
                    Items.Remove(item);
                }
            }

            private void AddPotentialChildren(IRibbon ribbon)
            {
                CollectionChangedEventManager.AddListener(ribbon.Menu.Items, this);
                CollectionChangedEventManager.AddListener(ribbon.Sections, this);
                AddPotentialChildren(ribbon.Menu.Items);
                AddPotentialChildren(ribbon.Sections);
            }

            private void AddPotentialChildren(IEnumerable items)
            {
                foreach (var item in items)
                {
                    var queue = new Queue<object>();
                    queue.Enqueue(item);
                    while (queue.Count > 0)
                    {
                        var current = queue.Dequeue();
                        INotifyCollectionChanged collection;
                        if (IsMonitorable(current, out collection))
                        {
                            CollectionChangedEventManager.AddListener(collection, this);
                            foreach (var childItem in (IEnumerable)collection)
                            {
                                queue.Enqueue(childItem);
                            }
                        }

                        var potentialQuickAccessItem = current as ICanBeDefaultQuickItem;
                        if (potentialQuickAccessItem != null)
                        {
                            AddItem(potentialQuickAccessItem);
                        }
                    }
                }
            }

            /// <summary>
            /// Lists the item only when its flag is already set, but subscribes to every
            /// default-capable item so it can join later.
            /// </summary>
            private void AddItem(ICanBeDefaultQuickItem item)
            {
                if (item.IsDefaultQuickItem)
                {
                    Items.Add(item);
                }

                IsDefaultQuickItemChangedWeakEventManager.AddListener(item, this);
            }

            private void RemovePotentialChildren(IEnumerable items)
            {
                foreach (var item in items)
                {
                    var queue = new Queue<object>();
                    queue.Enqueue(item);
                    while (queue.Count > 0)
                    {
                        var current = queue.Dequeue();
                        INotifyCollectionChanged collection;
                        if (IsMonitorable(current, out collection))
                        {
                            CollectionChangedEventManager.RemoveListener(collection, this);
                            foreach (var childItem in (IEnumerable)collection)
                            {
                                queue.Enqueue(childItem);
                            }
                        }

                        var potentialQuickAccessItem = current as ICanBeDefaultQuickItem;
                        if (potentialQuickAccessItem != null)
                        {
                            RemoveItem(potentialQuickAccessItem);
                        }
                    }
                }
            }

            /// <summary>
            /// Unsubscribes before removing so the item's later flag changes are no longer seen.
            /// </summary>
            private void RemoveItem(ICanBeDefaultQuickItem item)
            {
                IsDefaultQuickItemChangedWeakEventManager.RemoveListener(item, this);
                Items.Remove(item);
            }

            /// <summary>
            /// Same Reset and add/remove handling as the other two lists.
            /// </summary>
            private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    var ribbon = m_RibbonReference.Target as IRibbon;
                    if (ribbon != null)
                    {
                        RemovePotentialChildren(ribbon.Menu.Items);
                        RemovePotentialChildren(ribbon.Sections);
                    }

                    RemovePotentialChildren(Items.ToArray());
                    if (ribbon != null)
                    {
                        AddPotentialChildren(ribbon.Menu.Items);
                        AddPotentialChildren(ribbon.Sections);
                    }
                    else
                    {
                        AddPotentialChildren((IEnumerable)sender);
                    }
                }
                else
                {
                    if (e.OldItems != null)
                    {
                        RemovePotentialChildren(e.OldItems);
                    }

                    if (e.NewItems != null)
                    {
                        AddPotentialChildren(e.NewItems);
                    }
                }
            }

            /// <summary>
            /// Unhooks the roots and the subtrees of the listed items, then clears the ribbon
            /// reference so this runs once.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (disposing)
                {
                    var ribbon = m_RibbonReference.Target as IRibbon;
                    if (ribbon != null)
                    {
                        CollectionChangedEventManager.RemoveListener(ribbon.Menu.Items, this);
                        CollectionChangedEventManager.RemoveListener(ribbon.Sections, this);
                        RemovePotentialChildren(Items.ToArray());
                        m_RibbonReference.Target = null;
                    }
                }
            }

            #region Finalizer

            /// <summary>
            /// No work on this path; weak registrations are left to the managers.
            /// </summary>
            ~DefaultQuickItemsCollection()
            {
                Dispose(false);
            }

            #endregion
        }


    }
}
