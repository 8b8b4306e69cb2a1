/*
 * Manages the web views of the installation views: adding, removing and activating them,
 * zoom-to-fit, deleting selected designer controls, and saving them as JSON or as a status
 * registry. Whenever the active view or the designer selection changes, it passes the matching
 * objects to Parent.EditItemsProperties, so the property editor shows either the selected
 * controls' contents or the active view. WebViewsDockPanel adds new controls to the active view's
 * current page, choosing a large size only for viewports above 1024 by 768. Status is written
 * under "items.N" keys in Items order and restored by matching each entry's Id to an existing
 * view.
 */
using Armonia.Workspace.Controls;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using Armonia;
using Armonia.Common;
using Armonia.UI;
using Caliburn.Micro;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.Localization;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;
using DalroVio.Audio.Extensions.InstallationViews.States.WebViews;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Properties;
using DalroVio.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Controls.Extensions;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.MessageBoxes;
using DalroVio.Windows.Input;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using QRCoder;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels
{
    public class WebViews : BaseViewsSection<WebView>, IManageZoomToFit, IStatusAware
    {
        private double m_breadcrumbWidth;
        private bool m_isPagesDropDownOpen;

        /// <summary>
        /// A new command is built on each read; it ignores its parameter and runs zoomToFit.
        /// </summary>
        public ICommand FitZoomCommand => new DelegateCommand<object>(zoomToFit);

        public double Zoom => ActiveItem.Zoom;

        public List<double> ZoomValues { get; }

        public double ContainerWidth { get; set; }

        public double ContainerHeight { get; set; }

        public WebViewsDockPanel DockPanel { get; }

        public DesignerBoxState CurrentState { get; }

        public BindableCollection<PositionAwareContentControl> SelectedDesignerBoxEntities { get; }

        public double BreadcrumbWidth
        {
            get { return m_breadcrumbWidth; }
            // Raises no change notification. On a real change it collapses the active view's
            // navigator when the width is below the path length: width 300 with PathLength 420
            // collapses, width 500 expands.
            set
            {
                if (m_breadcrumbWidth.Equals(value))
                {
                    return;
                }

                m_breadcrumbWidth = value;

                if (ActiveItem != null)
                {
                    ActiveItem.Navigator.CollapsedMode = m_breadcrumbWidth < ActiveItem.Navigator.PathLength;
                }
            }
        }

        public bool IsPagesDropDownOpen
        {
            get { return m_isPagesDropDownOpen; }
            set
            {
                if (m_isPagesDropDownOpen == value)
                {
                    return;
                }

                m_isPagesDropDownOpen = value;
                NotifyOfPropertyChange(() => IsPagesDropDownOpen);
            }
        }

        public WebViews(InstallationViews parent) : base(parent)
        {
            SetDisplayName(LocalizationManager.GetResource<string>(TextKeysInstallationViews.Web));

            // Fixed zoom choices offered to the view.
            ZoomValues = new List<double> { 0.75, 1, 1.5 };

            DockPanel = new WebViewsDockPanel(this);

            SelectedDesignerBoxEntities = new BindableCollection<PositionAwareContentControl>();

            // This subscription is what keeps the property editor in step with the designer
            // selection.
            SelectedDesignerBoxEntities.CollectionChanged += SelectedDesignerBoxEntities_CollectionChanged;

            CurrentState = new EditWebViewState();
        }

        /// <summary>
        /// With at least one selected entity, the editor receives their Content objects. An empty
        /// selection, or a sender that is not an IList, falls back to the active view.
        /// </summary>
        private void SelectedDesignerBoxEntities_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var collection = sender as IList<PositionAwareContentControl>;

            if (collection != null && collection.Count > 0)
            {
                Parent.EditItemsProperties(collection.Select(item => item.Content).ToList());
            }
            else
            {
                Parent.EditItemsProperties(new object[] { ActiveItem });
            }
        }

        /// <summary>
        /// Delete or Cancel removes the selected controls; the keys are ignored while no view is
        /// active.
        /// </summary>
        public void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (ActiveItem == null)
            {
                return;
            }

            if (e.Key == Key.Delete || e.Key == Key.Cancel)
            {
                DeleteSelectedItems();
            }
        }

        /// <summary>
        /// Takes the smaller of the two scale factors so the whole viewport fits. For a 1018 by 786
        /// container and a 1000 by 1536 viewport: (1018 - 18) / 1000 = 1.0 and (786 - 18) / 1536 =
        /// 0.5, so zoom becomes 0.5.
        /// </summary>
        private void zoomToFit(object o)
        {
            var zoomWidth = (ContainerWidth - 18) / this.ActiveItem.ViewportSize.Width;
            var zoomHeight = (ContainerHeight - 18) / this.ActiveItem.ViewportSize.Height;

            var zoomToUse = Math.Min(zoomWidth, zoomHeight); 

            this.ActiveItem.Zoom = zoomToUse;
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            if (ActiveItem == null)
            {
                // With no items, FirstOrDefault leaves ActiveItem null, and the editor then
                // receives an array holding null.
                ActiveItem = Items.FirstOrDefault();
            }

            Parent.EditItemsProperties(new object[] { ActiveItem });
        }

        protected override void OnActiveItemChanged(WebView oldActive, WebView newActive)
        {
            base.OnActiveItemChanged(oldActive, newActive);
            // Each active-view change sends the new view to the property editor.
            Parent.EditItemsProperties(new object[] { ActiveItem });
        }

        #region add / delete / remove
        
        public void Add()
        {
            var newAppView = new WebView(this);
            Add(newAppView);
        }

        /// <summary>
        /// Appends the view and makes it active, which also refreshes the editor through
        /// OnActiveItemChanged.
        /// </summary>
        public void Add(WebView newAppView)
        {
            Items.Add(newAppView);
            ActivateItem(newAppView);
        }

        /// <summary>
        /// Only selected contents that are BaseControl instances are handed to the current page for
        /// deletion.
        /// </summary>
        public void DeleteSelectedItems()
        {
            ActiveItem.CurrentPage.DeleteSelectedItems(
                SelectedDesignerBoxEntities.Select(
                        item => item.Content)
                    .OfType<BaseControl>().ToList());
        }

        /// <summary>
        /// The old index is kept only when the active view is removed. Removing a view that is not
        /// active leaves the active view unchanged.
        /// </summary>
        public void Remove(WebView toRemove)
        {
            var startIndex = ActiveItem == toRemove ? Items.IndexOf(toRemove) : -1;

            Items.Remove(toRemove);

            if (ActiveItem == toRemove)
            {
                // Deactivates without closing; when the list is now empty, ActiveItem is cleared
                // explicitly.
                DeactivateItem(toRemove, false);
                if (Items.Count == 0)
                {
                    ActiveItem = null;
                }
            }

            // The removed view is disposed in every case, after it has left Items.
            toRemove.Dispose();

            if (startIndex == -1 || Items.Count == 0)
            {
                return;
            }

            // Activates the view now at the old index, or the nearest earlier one. With A, B, C
            // and active C (index 2) removed, index 2 no longer exists, so B at 1 is chosen. With
            // active B removed, C moves to index 1 and is chosen.
            for (var i = startIndex; i >= 0; --i)
            {
                if (Items.Count > i)
                {
                    ActivateItem(Items[i]);
                    return;
                }
            }

        }

        #endregion

        public override void Reset()
        {
            // Every view is disposed before control passes to base.Reset.
            foreach (var item in Items)
            {
                item.Dispose();
            }

            base.Reset();
        }

        public static WebViewsJson ToJson(WebViews obj)
        {
            // Serialises each view through WebView.ToJson, in Items order.
            return new WebViewsJson
            {
                WebViews = new List<WebViewJson>(obj.Items.Select(WebView.ToJson))
            };
        }

        #region IStatusAwareInterface

        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
        {
            var status = new BaseStatus();
            var index = 0;

            foreach (var item in Items)
            {
                // Keys are "items.0", "items.1" and so on, numbered in enumeration order.
                status.Registry["items." + index] = item.GetStatus(operation);
                index++;
            }

            return status;
        }

        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            // Entries without the "items." prefix, or whose value is not a BaseStatus, are
            // skipped.
            var items =
                status.Registry.Where(x => x.Key.StartsWith("items.")).Select(x => x.Value).OfType<BaseStatus>();

            foreach (var item in items)
            {
                uint viewId;
                // An entry is applied only when it has both Id and Navigator keys and the Id
                // parses as uint. It goes to the first view with that Id, and an Id with no
                // matching view is ignored, so no views are created here.
                if (item.Registry.ContainsKey(nameof(WebView.Id)) && item.Registry.ContainsKey(nameof(WebView.Navigator)) &&
                    uint.TryParse(item.Registry[nameof(WebView.Id)].ToString(), out viewId))
                {
                    var view = Items.FirstOrDefault(v => v.Id == viewId);
                    view?.SetStatus(item, operation);
                }
            }
        }

        #endregion
    }

    public class WebViewsDockPanel
    {
        private WebViews m_parent;

        public WebViewsDockPanel(WebViews parent)
        {
            m_parent = parent;
        }

        public void AddImage()
        {
        }

        /// <summary>
        /// Large only when the width is above 1024 and the height above 768. Exactly 1024 by 768,
        /// or no active view, gives Small.
        /// </summary>
        private UIControlSize getValuedSize()
        {
            if (m_parent.ActiveItem != null &&
                m_parent.ActiveItem.ViewportSize.Width > 1024 && 
                m_parent.ActiveItem.ViewportSize.Height > 768)
            {
                return UIControlSize.Large;
            }

            return UIControlSize.Small;
        }

        public void AddZone()
        {
            m_parent.ActiveItem.CurrentPage.AddControl(new ZoneControl("", getValuedSize()));
        }

        public void AddSubZone()
        {
            m_parent.ActiveItem.CurrentPage.AddControl(new SubZoneControl("", getValuedSize()));
        }

        public void AddMultiZone()
        {
            m_parent.ActiveItem.CurrentPage.AddControl(new MultiZoneControl("", getValuedSize()));
        }

        public void AddScene()
        {
            m_parent.ActiveItem.CurrentPage.AddControl(new SceneControl("", getValuedSize()));
        }

        public void AddTurnOnOff()
        {
            m_parent.ActiveItem.CurrentPage.AddControl(new OnOffControl("", getValuedSize()));
        }

        public void AddPictureControl()
        {
            // Picture controls are created without a size argument, unlike the other controls.
            m_parent.ActiveItem.CurrentPage.AddControl(new PictureControl(""));
        }
        
        public void AddSpeaker()
        {
            m_parent.ActiveItem.CurrentPage.AddControl(new SpeakerControl("", getValuedSize()));
        }
    }
}
