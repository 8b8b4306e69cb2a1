/*
 * Acts as the root folder of a page tree and tracks the selected page and item, builds a
 * breadcrumb path and width estimate for the selected page, and adds, deletes, filters and sorts
 * pages and folders. Selecting a page pushes it to the parent web view's CurrentPage and
 * subscribes to the page's Name changes so the path stays current. Adding and deleting pick the
 * target folder from SelectedItem, flag the document as modified through IModificationManager, and
 * keep ParentWebView.Pages in step with the tree. GetStatus and SetStatus save the selected page
 * by Id and the sort flag in the status registry, and RemapStatus rewrites that Id when Ids are
 * remapped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.InstallationViews.Extensions;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels
{
    public class PagesNavigator : PagesFolder
    {
        #region Private Fields
        private Page?    m_selectedPage;
        private string   m_filter;
        private ICanBeInFolder? m_selectedItem;
        /// <summary>
        /// Estimated breadcrumb width, compared against the parent's BreadcrumbWidth to decide
        /// CollapsedMode.
        /// </summary>
        private int      m_pathLength;
        private bool     m_collapsedMode;
        private string   m_path;
        private bool     m_sortAz;

        #endregion

        #region Property

        public Page? SelectedPage
        {
            get => m_selectedPage;
            // The old page is unsubscribed first so that renaming it after it is deselected no
            // longer recomputes the path. Setting null clears CurrentPage but leaves PathLength,
            // Path and CollapsedMode as they were.
            private set
            {
                if (value == m_selectedPage)
                {
                    return;
                }

                if (m_selectedPage != null)
                {
                    m_selectedPage.PropertyChanged -= selectedPageOnPropertyChanged;
                }

                m_selectedPage = value;
                ParentWebView.CurrentPage = value;
                if (value != null)
                {
                    m_selectedPage.PropertyChanged += selectedPageOnPropertyChanged;
                    computePathLength();
                    // Collapses when the estimated path is wider than the available breadcrumb
                    // width.
                    CollapsedMode = ParentWebView.Parent!.BreadcrumbWidth < PathLength;
                }

                NotifyOfPropertyChange(() => SelectedPage);
            }
        }

        /// <summary>
        /// Only Name matters, because the path and its width are built from names alone.
        /// </summary>
        private void selectedPageOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Page.Name))
            {
                computePathLength();
                CollapsedMode = ParentWebView.Parent!.BreadcrumbWidth < PathLength;
            }
        }

        public string Filter
        {
            get => m_filter;
            set
            {
                if (m_filter == value) return;
                m_filter = value;
                NotifyOfPropertyChange(() => Filter);
                // FilterCount is computed from the filter, so bindings must be told it changed
                // too.
                NotifyOfPropertyChange(() => FilterCount);
            }
        }

        /// <summary>
        /// Reads as int.MaxValue while the filter is blank, see ContainsItemFiltered.
        /// </summary>
        public int FilterCount => ContainsItemFiltered(this, m_filter);

        public ICanBeInFolder? SelectedItem
        {
            get => m_selectedItem; set
            {
                if (m_selectedItem == value)
                {
                    return;
                }

                m_selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        public int PathLength
        {
            get => m_pathLength;
            private set
            {
                if (m_pathLength == value) return;
                m_pathLength = value;
                NotifyOfPropertyChange(() => PathLength);
            }
        }


        public bool CollapsedMode
        {
            get => m_collapsedMode;
            set
            {
                if (m_collapsedMode == value) return;
                m_collapsedMode = value;
                NotifyOfPropertyChange(() => CollapsedMode);
            }
        }
        public string Path
        {
            get => m_path;
            private set
            {
                if (m_path == value) return;
                m_path = value;
                NotifyOfPropertyChange(() => Path);
            }
        }

        public bool SortAz
        {
            get => m_sortAz;
            set
            {
                if (m_sortAz == value) return;
                m_sortAz = value;
                // Marks the document as modified before the children are reordered.
                IoC.Get<IModificationManager>().SetIsModified(true, false);
                ReorderItemsAz(m_sortAz);
                NotifyOfPropertyChange(() => SortAz);
            }
        }
        #endregion//Properties

        #region Constructor

        /// <summary>
        /// ParentWebView is assigned before UpdatePagesToSelect because the SelectedPage setter
        /// writes to ParentWebView.CurrentPage. If no IsHome page is found, SelectedPage stays
        /// null.
        /// </summary>
        public PagesNavigator(WebView parent) : base("Home")
        {
            m_filter = string.Empty;
            ParentWebView = parent;
            UpdatePagesToSelect();
        }
        #endregion//Constructor

        #region Private Methods
        /// <summary>
        /// With no selection the item goes into the root; with a selected page it goes into that
        /// page's folder; with a selected folder it goes into that folder, which is then opened.
        /// The item's Parent was already set by its constructor from getParent(), and that folder
        /// is re-sorted by the current sort flag.
        /// </summary>
        private void addItem(ICanBeInFolder item)
        {
            if (SelectedItem == null)
            {
                AddItem(item);
            }
            else
            {
                switch (SelectedItem)
                {
                    case Page selectedItemPage when selectedItemPage.Parent is PagesFolder parentFolder:
                        parentFolder.AddItem(item);
                        parentFolder.IsChecked = true;
                        break;
                    case PagesFolder selectedItemFolder:
                        selectedItemFolder.AddItem(item);
                        selectedItemFolder.IsChecked = true;
                        break;
                }
            }
            if (item.Parent is PagesFolder pagesFolder)
            {
                pagesFolder.ReorderItemsAz(m_sortAz);
            }
        }

        public void AddPage()
        {
            IoC.Get<IModificationManager>().SetIsModified(true, false);
            // The name and the parent are both derived from SelectedItem before the item is added,
            // so they agree on the target folder.
            var newPage = new Page(getNextAvailableName<Page>("Page {0}"), getParent());
            addItem(newPage);
            ParentWebView.Pages.Add(newPage);
            SelectedPage = newPage;
            SelectedItem = newPage;
        }

        private void computePathLength()
        {
            // A fixed 137 plus name length times 10 plus 52 for each segment. A page "Intro"
            // directly under the root gives 137 + 50 + 52 = 239. Inside folder "Docs", the loop
            // adds 4*10 + 52, giving 331 and Path "Docs/Intro". The loop stops at the root, whose
            // Parent is null, so the root name never appears.
            PathLength = 137 + m_selectedPage!.Name.Length * 10 + 52;
            Path = m_selectedPage.Name;

            var parent = m_selectedPage.Parent;
            while (parent?.Parent != null)
            {
                PathLength += parent.Name.Length * 10 + 52;
                Path = Path.Insert(0, $"{parent.Name}/");
                parent = parent.Parent;
            }
        }

        public void AddPagesFolder()
        {
            IoC.Get<IModificationManager>().SetIsModified(true, false);
            var newFolder = new PagesFolder(getNextAvailableName<PagesFolder>("New Folder {0}"), getParent()) { IsChecked = true };
            addItem(newFolder);
        }

        private ICanBeInFolder getParent()
        {
            if (SelectedItem == null) return this;
            if (SelectedItem is Page page)
            {
                return page.Parent!;
            }
            return SelectedItem;
        }

        /// <summary>
        /// Numbering starts at the count of existing items of type T plus one and steps up until
        /// the name is unused. With "Page 1" and "Page 3" present, count is 2, "Page 3" is taken,
        /// and "Page 4" is returned. If no folder is found, the format string is returned
        /// unformatted.
        /// </summary>
        private string getNextAvailableName<T>(string name) where T : ICanBeInFolder
        {
            PagesFolder? parent = null;
            if (SelectedItem == null)
            {
                parent = this;
            }
            else if (SelectedItem is Page)
            {
                parent = SelectedItem.Parent as PagesFolder;
            }
            else
            {
                parent = SelectedItem as PagesFolder;
            }
            if (parent == null) return name;
            string newName;

            var existing = parent.Items.OfType<T>().ToList();
            var count = existing.Count;

            do
            {
                newName = string.Format(name, ++count);
            } while (existing.Any(item => item.Name == newName));

            return newName;
        }

        public void CollapseAll()
        {
            // Materialised with ToList before the folders are closed, then every folder in the
            // tree gets IsChecked set to false.
            this.GetDeepEnumerable().OfType<PagesFolder>().ToList()
                .ForEach(x => x.IsChecked = false);
        }

        /// <summary>
        /// A page is removed from the web view and from its folder. A folder has all its nested
        /// pages removed from the web view, then is removed itself. A folder without a parent
        /// folder, such as the root, is not removed.
        /// </summary>
        public void DeleteItem()
        {
            IoC.Get<IModificationManager>().SetIsModified(true, false);
            PagesFolder? parent = null;
            if (SelectedItem is Page selectedPage)
            {
                ParentWebView.Pages.Remove(selectedPage);
                if (selectedPage.Parent is PagesFolder pagesFolder)
                {
                    pagesFolder.RemoveItem(selectedPage);
                    parent = pagesFolder;
                }
            }
            else
            {
                if (SelectedItem is PagesFolder selectedFolder && selectedFolder.Parent is PagesFolder parentFolder)
                {
                    ParentWebView.RemovePages(selectedFolder.GetDeepEnumerable().OfType<Page>());
                    parentFolder.RemoveItem(selectedFolder);
                    parent = parentFolder;
                }
            }

            Page? page = null;
            // Walks up from the deleted item's folder and overwrites page at each level, stopping
            // just below the root once a page is found. For Home/A/B, B's first page is replaced
            // by A's first page. Only if A has no direct page is Home's first page used. When that
            // finds nothing, the first page anywhere in the tree is taken.
            while (parent != null && ( page == null || parent.Parent != null))
            {
                page = parent.Items.OfType<Page>().FirstOrDefault();
                parent = parent.Parent as PagesFolder;
            }

            if (page == null)
            {
                page = this.GetDeepEnumerable().OfType<Page>().FirstOrDefault();
            }
            SelectedItem = page;
            SelectedPage = page;
        }
        #endregion//Methods

        /// <summary>
        /// The base remaps the folder's own entries first; then the stored SelectedPage Id is
        /// translated. An Id absent from map makes the indexer throw KeyNotFoundException.
        /// </summary>
        public static void RemapStatus(BaseStatus status, Dictionary<uint, uint> map)
        {
            PagesFolder.RemapStatus(status, map);
            if (status.Registry.TryGetValue(nameof(SelectedPage), out uint key))
            {
                status.Registry[nameof(SelectedPage)] = map[key];
            }
        }

        /// <summary>
        /// Selecting a folder changes only SelectedItem; SelectedPage keeps the last page chosen.
        /// </summary>
        public void SelectItem(ICanBeInFolder selectedItem)
        {
            SelectedItem = selectedItem;
            if (selectedItem is Page selectedPage)
            {
                SelectedPage = selectedPage;
            }
        }

        /// <summary>
        /// Uses the given page, or else the first page marked IsHome. SelectedItem is kept if it is
        /// a folder in the tree or the root, and otherwise follows the selected page.
        /// </summary>
        public void UpdatePagesToSelect(Page? page = null)
        {
            var pagesSelected = page ?? this.GetDeepEnumerable().OfType<Page>().FirstOrDefault(p => p.IsHome);
            SelectedPage = pagesSelected;
            if (this.GetDeepEnumerable().OfType<PagesFolder>().FirstOrDefault(x => x == SelectedItem) == null &&
                !(SelectedItem is PagesNavigator))
            {
                SelectedItem = SelectedPage;
            }
        }

        /// <summary>
        ///  Check if the items contains filtered name and returns count
        /// </summary>
        public static int ContainsItemFiltered(ICanBeInFolder? container, string filter)
        {
            // A blank filter is treated as matching everything, and this is checked before the
            // null container test.
            if (string.IsNullOrWhiteSpace(filter))
                return int.MaxValue;
            var count = 0;
            if (container == null) return 0;
            // A container whose own name matches counts as 1 without its children being searched.
            // A matching folder holding three matching pages therefore contributes 1, while a
            // non-matching folder holding them contributes 3.
            if (container.Name.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) != -1)
            {
                return 1;
            }
            if (container is PagesFolder folder)
            {
                foreach (var item in folder.Items)
                {
                    count += ContainsItemFiltered(item, filter);
                }
            }
            return count;
        }

        /// <summary>
        /// The selected page Id is written only when a page is selected; SortAz is always written.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Save)
        {
            var status = base.GetStatus(operation);
            if (SelectedPage != null)
            {
                status.Registry[nameof(SelectedPage)] = SelectedPage.Id;
            }
            status.Registry[nameof(SortAz)] = SortAz;
            return status;
        }

        /// <summary>
        /// The base state is applied first, and then the selection is restored by Id. An Id no
        /// longer in Pages selects null. A missing key falls back to the first page, and Pages[0]
        /// throws on an empty list.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Load)
        {
            base.SetStatus(status, operation);
            if (status.Registry.TryGetValue(nameof(SelectedPage), out uint pageId))
            {
                var page = ParentWebView.Pages.FirstOrDefault(p => p.Id == pageId);
                SelectedPage = page;
                SelectedItem = page;
            }
            else
            {
                SelectedPage = ParentWebView.Pages[0];
                SelectedItem = ParentWebView.Pages[0];
            }

            if (status.Registry.TryGetValue(nameof(SortAz), out bool sortAz))
            {
                // This goes through the setter, so a differing loaded value also marks the
                // document modified and reorders the items.
                SortAz = sortAz;
            }
        }
    }
}
