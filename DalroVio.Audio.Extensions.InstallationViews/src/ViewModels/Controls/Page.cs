/*
 * Page control holding a list of child controls, mirrored on the UI thread into
 * PositionAwareContentControl wrappers for display. It also carries background colour and image
 * settings plus tab-bar, home and drag-over flags. Changes to Controls mark the installation
 * modified and add or remove wrappers. A Name change reorders the containing PagesFolder
 * alphabetically, using the sort setting of the root PagesNavigator. Clone deep-copies the child
 * controls, ToJson serializes each child through its own ToJson, and GetStatus and SetStatus carry
 * the page Index through a status registry.
 */
using Armonia.Workspace.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews.Models;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;
using DalroVio.Audio.Extensions.InstallationViews.Resources;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Controls;
using DalroVio.Controls.Layout;
using DalroVio.Entities;
using DalroVio.Extensions;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System;
using System.Linq;
using Newtonsoft.Json;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls
{
    public class Page : BaseControl, ICanBeInFolder, IStatusAware
    {
        /// <summary>
        /// Model list of child controls; ContentControls is the view-side mirror kept in step by
        /// Controls_CollectionChanged, so changes belong in Controls.
        /// </summary>
        public BindableCollection<BaseControl> Controls { get; set; }
        public BindableCollection<PositionAwareContentControl> ContentControls { get; set; }
        public BackgroundColor BackgroundColor { get; private set; }
        public BackgroundImage BackgroundImage { get; private set; }
        private bool m_isInTabBar;
        /// <summary>
        /// Unlike Name, these layout and drag flags do not mark the installation modified when set.
        /// </summary>
        public bool IsInTabBar
        {
            get => m_isInTabBar;
            set
            {
                if (m_isInTabBar == value) { return; }
                m_isInTabBar = value;
                OnPropertyChanged(nameof(IsInTabBar));
            }
        }
        private bool m_isHome;
        public bool IsHome
        {
            get => m_isHome;
            set
            {
                if (m_isHome == value) { return; }
                m_isHome = value;
                OnPropertyChanged(nameof(IsHome));
            }
        }
        private bool m_isDraggingOverFromAbove;
        public bool IsDraggingOverFromAbove
        {
            get => m_isDraggingOverFromAbove;
            set
            {
                if (m_isDraggingOverFromAbove == value) { return; }
                m_isDraggingOverFromAbove = value;
                OnPropertyChanged(nameof(IsDraggingOverFromAbove));
            }
        }
        private bool m_isDraggingOverFromBelow;
        public bool IsDraggingOverFromBelow
        {
            get => m_isDraggingOverFromBelow;
            set
            {
                if (m_isDraggingOverFromBelow == value) { return; }
                m_isDraggingOverFromBelow = value;
                OnPropertyChanged(nameof(IsDraggingOverFromBelow));
            }
        }
        private uint m_index;
        public uint Index
        {
            get => m_index;
            set
            {
                if (value == m_index) { return; }
                m_index = value;
                OnPropertyChanged(nameof(Index));
            }
        }

        /// <summary>
        /// Each constructor builds the collections through initPage and then listens to its own
        /// PropertyChanged for Name changes.
        /// </summary>
        public Page() : base("new page")
        {
            initPage();
            PropertyChanged += onPropertyChanged;
        }

        public Page(string name) : base(name)
        {
            initPage();
            PropertyChanged += onPropertyChanged;
        }

        public Page(uint id, string name) : base(id, name)
        {
            initPage();
            PropertyChanged += onPropertyChanged;
        }
        /// <summary>
        /// Parent is set after initialisation, so the name given here does not trigger folder
        /// reordering.
        /// </summary>
        public Page(uint id, string name, ICanBeInFolder parent) : this(id, name)
        {
            Parent = parent;
        }
        public Page(string name, ICanBeInFolder parent) : this(name)
        {
            Parent = parent;
        }



        private void Controls_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Marks the installation modified on the calling thread, then moves the wrapper
            // updates to the UI thread because ContentControls backs the displayed controls.
            IoC.Get<IModificationManager>().SetIsModified(true, false);
            Execute.OnUIThread(() =>
            {
                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        // Each new control gets a wrapper whose content is the control itself and
                        // whose template is the shared view data template.
                        var contentControl = new PositionAwareContentControl()
                        {
                            Content = item,
                            ContentTemplate = (System.Windows.DataTemplate)Resources.Resources.ViewDataTemplate,
                        };
                        ContentControls.Add(contentControl);
                    }
                }
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        // Wrappers are matched to the removed control by reference, and a control
                        // without a wrapper is skipped.
                        var currentControl = ContentControls.FirstOrDefault(view => view.Content == item);
                        if (currentControl != null)
                        {
                            ContentControls.Remove(currentControl);
                        }
                    }
                }
            });
        }

        private void onPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                var sortAz = false;
                var p = Parent;
                // Walks up to the topmost ancestor. With no Parent, p stays null and sortAz stays
                // false.
                while (p?.Parent != null)
                {
                    p = p.Parent;
                }
                if (p is PagesNavigator nav) sortAz = nav.SortAz;
                // Only a direct PagesFolder parent is reordered here.
                if (Parent is PagesFolder folder)
                {
                    folder.ReorderItemsAz(sortAz);
                }
            }
        }

        private void initPage()
        {
            Controls = new BindableCollection<BaseControl>();
            ContentControls = new BindableCollection<PositionAwareContentControl>();
            BackgroundColor = new BackgroundColor();
            BackgroundImage = new BackgroundImage();
            // Subscribed only after both collections exist, because the handler writes into
            // ContentControls.
            Controls.CollectionChanged += Controls_CollectionChanged;
        }

        protected override void DisposeManagedResources()
        {
            foreach (var control in Controls)
            {
                control.Dispose();
            }
            base.DisposeManagedResources();
        }

        public void AddControl(BaseControl newControl)
        {
            Controls.Add(newControl);
        }


        /// <summary>
        /// The copy gets a new id from IDManager through the name-only constructor and has no
        /// Parent, and IsHome is not copied. Its background objects are its own, filled member by
        /// member through nested initializers.
        /// </summary>
        public override BaseControl Clone()
        {
            var obj = new Page(Name)
            {
                BackgroundColor = { Type = BackgroundColor.Type, PrimaryColor = BackgroundColor.PrimaryColor, SecondaryColor = BackgroundColor.SecondaryColor },
                BackgroundImage = { IsBackgroundImage = BackgroundImage.IsBackgroundImage, ImageSource = BackgroundImage.ImageSource, Strech = BackgroundImage.Strech, Opacity = BackgroundImage.Opacity },
                IsInTabBar = this.IsInTabBar,
                Index = this.Index
            };
            // Adding each cloned child raises Controls_CollectionChanged, which builds the copy's
            // wrappers.
            foreach (var item in this.Controls.Select(item => item.Clone()))
                obj.Controls.Add(item);
            return obj;
        }
        public override bool IsReadyForDeploy()
        {
            // An empty page counts as ready; otherwise every child must be ready.
            if (Controls.Count != 0)
            {
                return Controls.All(x => x.IsReadyForDeploy());
            }
            return true;
        }

        public void DeleteItems()
        {
            // Passes a snapshot because DeleteSelectedItems removes from Controls while iterating,
            // and enumerating Controls itself would throw on the first removal.
            DeleteSelectedItems(Controls.ToList());
        }
        public void DeleteSelectedItems(IList<BaseControl> itemsToDelete)
        {
            foreach (var item in itemsToDelete)
            {
                // Clears the layout state stored under the control's id plus a fixed suffix.
                // Removal then triggers the wrapper cleanup, and the control is disposed.
                LayoutManager.Purge($"{item.Id}_089A09E8-F294-44AC-8DD7-96D06228BBCB", default(LayoutManager.RemoveMode));
                Controls.Remove(item);
                item.Dispose();
            }
        }

        public override ControlJson ToJson() { return ToJson(this); }
        public static PageJson ToJson(Page obj)
        {
            // Type here is the short class name, whereas BaseControl.Type exposes the full name.
            return new PageJson
            {
                Id = obj.Id,
                Name = obj.Name,
                Type = obj.GetType().Name,
                BackgroundColor = Models.BackgroundColor.ToJson(obj.BackgroundColor),
                BackgroundImage = Models.BackgroundImage.ToJson(obj.BackgroundImage),
                Controls = obj.Controls.Select(item => item.ToJson()).ToList(),
                IsHome = obj.IsHome,
                IsInTabBar = obj.IsInTabBar
            };
        }


        public ICanBeInFolder Parent { get; set; }
        /// <summary>
        /// Records the Id, the full type name and the Index; the operation argument is not used.
        /// </summary>
        public BaseStatus GetStatus(StatusOperation operation = default)
        {
            var status = new BaseStatus();
            status.Registry["Id"] = Id;
            status.Registry["Type"] = GetType().ToString();
            status.Registry["Index"] = Index;
            return status;
        }
        public void SetStatus(BaseStatus status, StatusOperation operation = default)
        {
            // Only Index is restored, and only when the registry yields it as a uint.
            if (status.Registry.TryGetValue("Index", out uint indexValue))
            {
                Index = indexValue;
            }
        }
    }
}
