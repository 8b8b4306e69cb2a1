/*
 * A folder node in a tree of pages and nested folders: it keeps its children in Items, numbers
 * them through their Index, and can sort them by name when the tree's root navigator has SortAz
 * set. Renaming a folder makes its parent folder re-sort its items. GetStatus and SetStatus turn
 * the subtree into nested BaseStatus registries and back, with children stored under "items.N"
 * keys. Pages are restored by looking up their Id in the owning WebView's Pages, so those pages
 * must exist before SetStatus runs. RemapStatus rewrites page ids in a saved registry so that a
 * tree can be restored against different pages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.Entities;
using DalroVio.Extensions;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls
{
    /// <summary>
    ///     Defines the <see cref="PagesFolder" /> class.
    /// </summary>
    /// <seealso cref="PropertyChangedBase" />
    /// <seealso cref="ICanBeInFolder" />
    /// <seealso cref="IStatusAware" />
    public class PagesFolder : PropertyChangedBase, ICanBeInFolder, IStatusAware
    {
        #region fields

        private string m_name;
        private bool m_isChecked;
        /// <summary>
        /// Caches the WebView found by walking up to a PagesNavigator. Once it is non-null, later
        /// changes to Parent no longer change the result.
        /// </summary>
        private WebView m_parentWebView;
        private bool m_isDraggingOverFromAbove;
        private bool m_isDraggingOverFromBelow;
        /// <summary>
        /// 0 means "not yet placed". AddItem and RemoveItem depend on that value.
        /// </summary>
        private uint m_index;

        #endregion

        #region properties

        /// <summary>
        ///     Gets the <see cref="Items" />.
        /// </summary>
        public BindableCollection<ICanBeInFolder> Items { get; }

        /// <summary>
        ///     Gets or sets the <see cref="Name" />.
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set
            {
                if (m_name == value)
                {
                    return;
                }

                m_name = value;

                // Only the root of the tree holds the sort setting, so the loop climbs Parent
                // links until it reaches a node with no parent. Only a root that is a
                // PagesNavigator supplies SortAz; with any other root, or none, sortAz stays
                // false.
                bool sortAz = false;
                var parent = Parent;
                while (parent?.Parent != null)
                {
                    parent = parent.Parent;
                }

                if (parent is PagesNavigator navigator)
                {
                    sortAz = navigator.SortAz;
                }

                // The renamed folder's position among its siblings can change, so the parent
                // renumbers them. With sortAz false, ReorderItemsAz returns at once and the
                // indices stay as they are.
                if (Parent is PagesFolder parentFolder)
                {
                    parentFolder.ReorderItemsAz(sortAz);
                }

                // The notice goes out after the siblings are renumbered, so listeners see the new
                // order. The first constructor sets Name before Parent is assigned, so at that
                // point no reorder happens.
                NotifyOfPropertyChange(() => Name);
            }
        }

        /// <summary>
        ///     Gets or sets the <see cref="Parent" />.
        /// </summary>
        public ICanBeInFolder Parent { get; set; }

        /// <summary>
        ///     Gets or sets the <see cref="IsChecked" />.
        /// </summary>
        public bool IsChecked
        {
            get { return m_isChecked; }
            set
            {
                if (m_isChecked == value)
                {
                    return;
                }

                m_isChecked = value;

                NotifyOfPropertyChange(() => IsChecked);
            }
        }

        /// <summary>
        ///     Gets the <see cref="ParentWebView" />.
        /// </summary>
        public WebView ParentWebView
        {
            get
            {
                if (m_parentWebView != null)
                {
                    return m_parentWebView;
                }

                // No WebView is cached yet, so the getter climbs the chain until it finds a
                // navigator. If no ancestor is a PagesNavigator, the result is null and the next
                // call walks the chain again.
                ICanBeInFolder parent = Parent;
                while (parent != null)
                {
                    if (parent is PagesNavigator navigator)
                    {
                        m_parentWebView = navigator.ParentWebView;
                        return m_parentWebView;
                    }

                    parent = parent.Parent;
                }

                return m_parentWebView;
            }
            protected set { m_parentWebView = value; }
        }

        /// <summary>
        ///     Gets or sets the <see cref="IsDraggingOverFromAbove" />.
        /// </summary>
        public bool IsDraggingOverFromAbove
        {
            get { return m_isDraggingOverFromAbove; }
            set
            {
                if (m_isDraggingOverFromAbove == value)
                {
                    return;
                }

                m_isDraggingOverFromAbove = value;
                NotifyOfPropertyChange(() => IsDraggingOverFromAbove);
            }
        }

        /// <summary>
        ///     Gets or sets the <see cref="IsDraggingOverFromBelow" />.
        /// </summary>
        public bool IsDraggingOverFromBelow
        {
            get { return m_isDraggingOverFromBelow; }
            set
            {
                if (m_isDraggingOverFromBelow == value)
                {
                    return;
                }

                m_isDraggingOverFromBelow = value;
                NotifyOfPropertyChange(() => IsDraggingOverFromBelow);
            }
        }

        /// <summary>
        ///     Gets or sets the <see cref="Index" />.
        /// </summary>
        public uint Index
        {
            get { return m_index; }
            set
            {
                if (value == m_index)
                {
                    return;
                }

                m_index = value;
                NotifyOfPropertyChange(() => Index);
            }
        }

        #endregion

        #region interface

        /// <summary>
        ///     Initializes a new instance of the <see cref="PagesFolder" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public PagesFolder(string name)
        {
            // Items has to exist before Name is set, because the Name setter can reach code that
            // enumerates the collection.
            Items = new BindableCollection<ICanBeInFolder>();
            Name = name;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="PagesFolder" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="parent">The parent.</param>
        public PagesFolder(string name, ICanBeInFolder parent) : this(name)
        {
            Parent = parent;
        }

        /// <summary>
        ///     Adds the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void AddItem(ICanBeInFolder item)
        {
            if (item == null)
            {
                return;
            }

            // Parent is set after the item joins Items, and the folder subscribes so that the
            // item's renames and index changes refresh bindings to Items.
            Items.Add(item);
            item.Parent = this;

            item.PropertyChanged += itemOnPropertyChanged;

            // An item with no place goes to the end. Its index is the count after adding, so the
            // first child gets 1 and the third gets 3. An item that already has a nonzero Index,
            // such as one restored by SetStatus, keeps it.
            if (item.Index == 0)
            {
                item.Index = (uint)Items.Count();
            }
        }

        private void itemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A child's Name or Index change alters what a bound view of Items shows, so the
            // handler raises a change for Items itself.
            if (e.PropertyName == nameof(Name) || e.PropertyName == nameof(Index))
            {
                NotifyOfPropertyChange(() => Items);
            }
        }

        /// <summary>
        ///     Remaps the status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="map">The map.</param>
        public static void RemapStatus(BaseStatus status, Dictionary<uint, uint> map)
        {
            // Walks every child registry under an "items." key and edits it in place. Nested
            // folders are handled by recursion, so the whole subtree is remapped.
            foreach (BaseStatus baseStatus in status.Registry
                                                    .Where(x => x.Key.StartsWith("items."))
                                                    .Select(x => x.Value)
                                                    .OfType<BaseStatus>())
            {
                Type type = Type.GetType(baseStatus.Registry["Type"].ToString());
                if (type == typeof(PagesFolder))
                {
                    RemapStatus(baseStatus, map);
                    continue;
                }

                // Every page Id found here must be a key in map; otherwise the dictionary indexer
                // throws. For example, with map {5→12}, a page entry with Id 5 becomes Id 12.
                if (type == typeof(Page) && baseStatus.Registry.TryGetValue("Id", out uint pageId))
                {
                    baseStatus.Registry["Id"] = map[pageId];
                }
            }
        }

        /// <summary>
        ///     Removes the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void RemoveItem(ICanBeInFolder item)
        {
            if (item == null)
            {
                return;
            }

            // Closes the gap left by the removed item. With indices 1, 2 and 3, removing index 2
            // turns 3 into 2. The removed item goes back to 0, so a later AddItem places it at the
            // end.
            if (Items.Remove(item))
            {
                foreach (ICanBeInFolder i in Items)
                {
                    if (i.Index > item.Index)
                    {
                        i.Index--;
                    }
                }

                item.Index = 0;
            }

            // The handler is detached even when the item was not in Items.
            item.PropertyChanged -= itemOnPropertyChanged;
        }

        /// <summary>
        ///     Clears the items.
        /// </summary>
        public void ClearItems()
        {
            Items.Clear();
        }

        /// <summary>
        ///     Gets the status.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <returns>BaseStatus.</returns>
        public virtual BaseStatus GetStatus(StatusOperation operation = StatusOperation.Default)
        {
            // Type holds the runtime type name, so SetStatus and RemapStatus can tell folders from
            // pages when they read the registry back.
            var status = new BaseStatus
            {
                Registry =
                {
                    ["Name"] = Name,
                    ["IsChecked"] = IsChecked,
                    ["Type"] = GetType().ToString(),
                    ["Index"] = Index
                }
            };

            // Children are numbered by their position in Items, not by Index. Index is saved
            // inside each child's own status.
            int i = 0;
            foreach (ICanBeInFolder item in Items)
            {
                status.Registry["items." + i] = item.GetStatus(operation);
                i++;
            }

            return status;
        }

        /// <summary>
        ///     Sets the status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="operation">The operation.</param>
        public virtual void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Default)
        {
            // Name is applied first, which can make the parent re-sort. A stored IsChecked must be
            // a bool, or the cast throws.
            if (status.Registry.ContainsKey("Name"))
            {
                Name = status.Registry["Name"] as string;
            }

            if (status.Registry.ContainsKey("IsChecked"))
            {
                IsChecked = (bool)status.Registry["IsChecked"];
            }

            if (status.Registry.TryGetValue("Index", out uint index))
            {
                Index = index;
            }

            // The current children are dropped, and the children are rebuilt from the registry.
            ClearItems();
            foreach (BaseStatus baseStatus in status.Registry.Where(x => x.Key.StartsWith("items."))
                                                    .Select(x => x.Value)
                                                    .OfType<BaseStatus>())
            {
                ICanBeInFolder item;
                Type type = Type.GetType(baseStatus.Registry["Type"].ToString());

                // Nested folders are created with this folder as parent, so their own SetStatus
                // can find ParentWebView through the chain.
                if (type == typeof(PagesFolder) && baseStatus.Registry.ContainsKey("Name"))
                {
                    item = new PagesFolder(baseStatus.Registry["Name"] as string, this);
                }
                else if (type == typeof(Page) &&
                         baseStatus.Registry.ContainsKey("Id") &&
                         uint.TryParse(baseStatus.Registry["Id"].ToString(), out uint pageId))
                {
                    // A page is not created here; it is looked up by Id. If no page in the WebView
                    // has that Id, item is null and the entry is skipped.
                    item = ParentWebView.Pages.FirstOrDefault(p => p.Id == pageId);
                    if (item is Page page)
                    {
                        page.Parent = this;
                    }
                }
                else
                {
                    return;
                }

                if (item != null)
                {
                    // The status is applied before AddItem, so the restored nonzero Index is kept
                    // and not replaced by the item's position.
                    item.SetStatus(baseStatus, operation);
                    AddItem(item);
                }
            }
        }

        /// <summary>
        ///     Reorders the items AZ.
        /// </summary>
        /// <param name="sortAz">if set to <c>true</c> [sort az].</param>
        public virtual void ReorderItemsAz(bool sortAz)
        {
            if (!sortAz || this is not PagesFolder folder)
            {
                return;
            }

            // A–Z indices start at 1, as AddItem numbers them, since 0 means "unplaced". Nested
            // folders are sorted too, so one call orders the whole subtree.
            uint i = 1;
            foreach (ICanBeInFolder item in folder.Items.OrderBy(i => i.Name))
            {
                item.Index = i;
                if (item is PagesFolder pf)
                {
                    pf.ReorderItemsAz(true);
                }

                i++;
            }
        }

        #endregion
    }
}
