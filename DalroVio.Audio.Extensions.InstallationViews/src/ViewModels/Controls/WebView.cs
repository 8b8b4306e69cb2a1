/*
 * Holds the view model of one web view: its Pages collection, a PagesNavigator tree built over
 * those pages, the current page, zoom and viewport size. Change handlers on each page keep one
 * home page, keep the home page in the tab bar, and recompute whether the navbar shows and
 * overflows. Commands copy or open the view's URL, delete the view, duplicate it through Clone, or
 * toggle its visibility. Clone and the status methods save the navigator tree as BaseStatus and
 * apply it again. Clone remaps page ids so the copied tree points at the cloned pages.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using Caliburn.Micro;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Extensions.InstallationViews.Converter;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.Models;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;
using DalroVio.BaseImplementations;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.Utilities;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls
{
    /// <summary>
    ///     Defines the <see cref="WebView" /> class.
    /// </summary>
    /// <seealso cref="BaseView{WebViews}" />
    /// <seealso cref="ICloneable{WebView}" />
    /// <seealso cref="IStatusAware" />
    public class WebView : BaseView<WebViews>, ICloneable<WebView>, IStatusAware
    {
        /// <summary>
        /// The width given to each tab-bar page when evaluateNavbarProperties decides whether the
        /// navbar overflows.
        /// </summary>
        public const double PAGE_WIDTH = 125;

        #region fields

        private Page m_currentPage;
        private double m_zoom;
        private PagesNavigator m_navigator;
        private bool m_showNabBar;
        private bool m_showNavbarOverflow;

        #endregion

        #region properties

        /// <summary>
        ///     Gets or sets the <see cref="Pages" />.
        /// </summary>
        public BindableCollection<Page> Pages { get; set; }

        /// <summary>
        ///     Gets or sets the <see cref="CurrentPage" />.
        /// </summary>
        public Page CurrentPage
        {
            get { return m_currentPage; }
            set
            {
                if (ReferenceEquals(m_currentPage, value))
                {
                    return;
                }

                m_currentPage = value;
                // Selecting a page while no page is home makes it home and puts it in the tab bar.
                // Null is allowed, and ClearPages uses it.
                if (m_currentPage != null)
                {
                    if (Pages.All(p => p.IsHome == false))
                    {
                        m_currentPage.IsHome = true;
                        m_currentPage.IsInTabBar = true;
                    }
                }

                OnPropertyChanged(nameof(CurrentPage));
            }
        }

        /// <summary>
        ///     Gets or sets the <see cref="ViewportSize" />.
        /// </summary>
        public ViewportSize ViewportSize { get; private set; }


        /// <summary>
        ///     Gets or sets the <see cref="Zoom" />.
        /// </summary>
        public double Zoom
        {
            get { return m_zoom; }
            set
            {
                if (m_zoom.Equals(value))
                {
                    return;
                }

                m_zoom = value;
                OnPropertyChanged(nameof(Zoom));
            }
        }

        /// <summary>
        ///     Gets the <see cref="Navigator" />.
        /// </summary>
        public PagesNavigator Navigator
        {
            get { return m_navigator; }
            private set { m_navigator = value; }
        }

        /// <summary>
        ///     Gets or sets the <see cref="ShowNabBar" />.
        /// </summary>
        public bool ShowNabBar
        {
            get { return m_showNabBar; }
            private set
            {
                if (m_showNabBar == value)
                {
                    return;
                }

                m_showNabBar = value;
                OnPropertyChanged(nameof(ShowNabBar));
            }
        }

        /// <summary>
        ///     Gets or sets the <see cref="ShowNavbarOverflow" />.
        /// </summary>
        public bool ShowNavbarOverflow
        {
            get { return m_showNavbarOverflow; }
            set
            {
                if (m_showNavbarOverflow == value)
                {
                    return;
                }

                m_showNavbarOverflow = value;
                OnPropertyChanged(nameof(ShowNavbarOverflow));
            }
        }

        #endregion

        #region interface

        /// <summary>
        ///     Initializes a new instance of the <see cref="WebView" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public WebView(WebViews parent) : this(parent, (uint)Random.Shared.Next())
        { }

        /// <summary>
        ///     Initializes a new instance of the <see cref="WebView" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="id">The identifier.</param>
        public WebView(WebViews parent, uint id) : base(parent, id)
        {
            Pages = new BindableCollection<Page>();
            // The handler is attached before the navigator adds the first page, so that page gets
            // its property-change subscription.
            Pages.CollectionChanged += Pages_CollectionChanged;

            ViewportSize = new ViewportSize(ViewportSize.Available[ViewportDevice.GenericIpad]);

            // CurrentPage = Pages[0] relies on AddPage having put a page into Pages. Setting
            // IsHome and IsInTabBar again afterwards goes through the page handlers.
            Navigator = new PagesNavigator(this);
            Navigator.AddPage();
            CurrentPage = Pages[0];
            CurrentPage.IsHome = true;
            CurrentPage.IsInTabBar = true;

            // m_zoom starts at 0, so this assignment passes the equality check and raises the
            // change.
            Zoom = 1.0;
        }

        /// <summary>
        /// Moves page subscriptions along with collection changes. A Clear raises a Reset whose
        /// OldItems is null, which is why ClearPages unsubscribes on its own first.
        /// </summary>
        private void Pages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (Page item in e.OldItems.OfType<Page>())
                {
                    item.PropertyChanged -= onPagePropertyChanged;
                }
            }

            if (e.NewItems != null)
            {
                foreach (Page item in e.NewItems.OfType<Page>())
                {
                    item.PropertyChanged += onPagePropertyChanged;
                }
            }

            evaluateNavbarProperties();
        }

        private void evaluateNavbarProperties()
        {
            // Example with a viewport width of 500: the limit is 456. Three pages in the bar take
            // 375 and do not overflow; four take 500 and do. The bar shows only when at least two
            // pages are in it.
            int inBar = Pages.Count(v => v.IsInTabBar);
            ShowNabBar = inBar > 1;
            ShowNavbarOverflow = inBar * PAGE_WIDTH > ViewportSize.Width - 44.0;

            // Raised so that bindings which build the navbar from Navigator are evaluated again.
            OnPropertyChanged(nameof(Navigator));
        }

        private void onPagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is Page page))
            {
                return;
            }

            if (e.PropertyName == nameof(Page.IsHome))
            {
                // Setting IsHome on one page forces it into the tab bar and clears IsHome on every
                // other page. Each cleared page re-enters this handler, but the new home page
                // keeps the All check false, so nothing is undone.
                if (page.IsHome)
                {
                    page.IsInTabBar = true;
                    foreach (Page item in Pages)
                    {
                        if (!ReferenceEquals(item, page))
                        {
                            item.IsHome = false;
                        }
                    }
                }
                else
                {
                    // Turning off the only home page sets it back to true, so a home page always
                    // remains while pages exist.
                    if (Pages.All(p => p.IsHome == false))
                    {
                        page.IsHome = true;
                        return;
                    }
                }

                return;
            }

            if (e.PropertyName == nameof(Page.IsInTabBar))
            {
                // The home page cannot leave the tab bar. Setting it back re-enters this handler,
                // which recomputes the navbar again.
                if (page.IsHome && page.IsInTabBar == false)
                {
                    page.IsInTabBar = true;
                }

                evaluateNavbarProperties();
                return;
            }

            if (e.PropertyName == nameof(Page.Name) || e.PropertyName == nameof(Page.Index))
            {
                OnPropertyChanged(nameof(Navigator));
            }
        }

        private bool tryGetWebViewUrl(out string url)
        {
            var localAddress = "http://";
            if (Parent.Parent.SystemMode == SystemMode.Demo)
            {
                localAddress += $"localhost:{40403u}";
            }
            else if (InstallationSystemManager.Instance.DeployedServer is InstSysRemoteDevice remoteDevice)
            {
                localAddress += remoteDevice.CommunicationAddress + ":" + remoteDevice.InstSysServerPort;
            }
            else
            {
                url = null;
                return false;
            }

            url = $"{localAddress}/webapp/views/{Id}";
            return true;
        }

        #endregion

        #region overrides

        /// <summary>
        ///     Disposes this instance.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // The view owns its pages, so they are disposed before the base cleanup.
            foreach (Page page in Pages)
            {
                page.Dispose();
            }

            base.DisposeManagedResources();
        }

        #endregion

        #region commands

        /// <summary>
        ///     Activates this view.
        /// </summary>
        public void Activate()
        {
            Parent.ActivateItem(this);
        }

        /// <summary>
        ///     Copies the API address.
        /// </summary>
        public void CopyAddress()
        {
            if (!tryGetWebViewUrl(out string url))
            {
                return;
            }

            // Clipboard.SetText can throw when another process holds the clipboard, so the call is
            // tried up to 10 times, 50 ms apart. Each failure logs a warning; if all tries fail,
            // nothing is copied.
            int maxTries = 10;
            while (maxTries > 0)
            {
                try
                {
                    Clipboard.SetText(url);
                    break;
                }
                catch (Exception copyException)
                {
                    LogManager.WriteWarning(copyException.GetLogMessage($"Can't copy the link ({maxTries} tries left)"));
                    Thread.Sleep(50);
                    maxTries--;
                }
            }
        }

        /// <summary>
        ///     Deletes this instance.
        /// </summary>
        public void Delete()
        {
            // Page handlers are detached and each page's items are deleted before the view leaves
            // its parent.
            foreach (Page page in Pages)
            {
                page.PropertyChanged -= onPagePropertyChanged;
                page.DeleteItems();
            }

            Parent.Remove(this);
        }

        /// <summary>
        ///     Duplicates this instance.
        /// </summary>
        public void Duplicate()
        {
            Parent.Add(Clone());
        }

        /// <summary>
        ///     Opens the API address in a browser.
        /// </summary>
        public void OpenInBrowser()
        {
            if (tryGetWebViewUrl(out string url))
            {
                LinkOpener.TryOpenLink(url);
            }
        }

        /// <summary>
        ///     Toggles the visibility of the view.
        /// </summary>
        public void ToggleVisibility()
        {
            IsPrivate = !IsPrivate;
        }

        #endregion

        #region json

        /// <summary>
        ///     Converts to json.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>WebViewJson.</returns>
        public static WebViewJson ToJson(WebView obj)
        {
            // Page order comes from GetOrderedPages with the navigator's SortAz flag, not from the
            // order of the Pages collection.
            return new WebViewJson
            {
                Id = obj.Id,
                Name = obj.Name,
                Zoom = obj.Zoom,
                Hidden = obj.IsPrivate,
                ViewportSize = ViewportSize.ToJson(obj.ViewportSize),
                Pages = PagesToNavbarItemsMultiConverter.GetOrderedPages(obj.Navigator, obj.Navigator.SortAz)
                                                        .Select(Page.ToJson)
                                                        .ToList()
            };
        }

        #endregion

        #region clonning

        /// <summary>
        ///     Clones this instance.
        /// </summary>
        /// <returns>WebView.</returns>
        public WebView Clone()
        {
            // The clone gets a new random id. Its constructor creates a default page, which
            // ClearPages removes before the copies are added.
            var clone = new WebView(Parent)
            {
                Zoom = Zoom,
                ViewportSize = ViewportSize,
                IsPrivate = IsPrivate
            };

            clone.ClearPages();

            var map = new Dictionary<uint, uint>();
            // Each copied page keeps the source's IsHome. map records old id → clone id so the
            // navigator tree can be pointed at the copies.
            foreach (Page page in Pages.ToList())
            {
                var p = (Page)page.Clone();
                p.IsHome = page.IsHome;
                map.Add(page.Id, p.Id);
                clone.Pages.Add(p);
            }

            // If no copied page is home, setting CurrentPage makes the first one home. First()
            // throws when the source has no pages.
            clone.CurrentPage = clone.Pages.First();

            // The source tree is saved, its page ids are replaced through map, and it is applied
            // to the clone's navigator. Its folders then look up the cloned pages, which are
            // already in clone.Pages.
            BaseStatus status = Navigator.GetStatus(StatusOperation.SaveOnFile);
            PagesNavigator.RemapStatus(status, map);
            clone.Navigator.SetStatus(status, StatusOperation.SaveOnFile);

            return clone;
        }

        /// <summary>
        /// The non-generic ICloneable.Clone goes to the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #region status

        /// <summary>
        ///     Gets the status.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <returns>BaseStatus.</returns>
        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.Default)
        {
            // Only the Id and the navigator tree are stored; the pages themselves are not part of
            // this status.
            var status = new BaseStatus
            {
                Registry =
                {
                    ["Id"] = Id,
                    ["Navigator"] = Navigator.GetStatus(operation)
                }
            };
            return status;
        }

        /// <summary>
        ///     Sets the status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="operation">The operation.</param>
        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Default)
        {
            // With no "Navigator" key, the tree is left as it is, but the change is still raised.
            if (status.Registry.ContainsKey("Navigator"))
            {
                Navigator.SetStatus(status.Registry["Navigator"] as BaseStatus, operation);
            }

            OnPropertyChanged(nameof(Navigator));
        }

        /// <summary>
        ///     Clears the pages.
        /// </summary>
        public void ClearPages()
        {
            // Pages.Clear raises a Reset without OldItems, so handlers are detached here first.
            // CurrentPage is set to null before the list is emptied.
            foreach (Page page in Pages)
            {
                page.PropertyChanged -= onPagePropertyChanged;
            }

            CurrentPage = null;
            Pages.Clear();
        }

        /// <summary>
        ///     Removes the pages.
        /// </summary>
        /// <param name="pages">The pages to remove.</param>
        public void RemovePages(IEnumerable<Page> pages)
        {
            // Each Remove raises CollectionChanged, which detaches that page and recomputes the
            // navbar.
            foreach (Page page in pages)
            {
                Pages.Remove(page);
            }
        }

        /// <summary>
        ///     Adds the pages.
        /// </summary>
        /// <param name="pages">The pages to add.</param>
        public void AddPages(IEnumerable<Page> pages)
        {
            // Each Add subscribes the page and recomputes the navbar through
            // Pages_CollectionChanged.
            foreach (Page page in pages)
            {
                Pages.Add(page);
            }
        }

        /// <summary>
        ///     Sets the active page.
        /// </summary>
        /// <param name="page">The page.</param>
        public void SetActivePage(Page page)
        {
            // The navigator handles the selection; the parent's pages drop-down is then closed.
            Navigator.SelectItem(page);
            Parent.IsPagesDropDownOpen = false;
        }

        #endregion
    }
}
