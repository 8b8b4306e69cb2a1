/*
 * Items control that lays out the members of a designer group and keeps their linked child
 * controls aligned and stacked. While loaded, it listens to the entity container in DataContext:
 * added entities get an orientation watcher and trigger a z-index reorder, and removing entities
 * are unlinked from their visual control. Orientation, item and member-orientation changes all
 * hand a realign pass to Task.Factory.StartOnNextUiCycleRecursive instead of running it inline.
 * The enclosing DesignerBoxItem is cached weakly and serves as the base for z-index ordering.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Caliburn.Micro;

using DalroVio.Controls.Designer;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Windows;

namespace DalroVio.Audio.Models.Groups.Views
{
    public partial class ArrayGroupItemsControl : ItemsControl
    {
        #region Constructors

        public ArrayGroupItemsControl()
        {
            // Starts empty, so the first Loaded always searches the visual tree for the parent
            // box.
            m_MyBoxRef = new WeakReference<DesignerBoxItem>(null);

            InitializeComponent();

            // Container subscriptions are attached on Loaded and removed on Unloaded, so a control
            // off the visual tree holds no handlers on its data context.
            Loaded += arrayGroupItemsControl_Loaded;
            Unloaded += ArrayGroupItemsControl_Unloaded;
            DataContextChanged += ArrayGroupItemsControl_DataContextChanged;
        }

        #endregion Constructors

        #region Properties
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        #endregion Properties

        #region Fields

        /// <summary>
        /// Weak, so this control does not keep the parent box alive; it is refilled on Loaded if
        /// the target was never set or has been collected.
        /// </summary>
        private readonly WeakReference<DesignerBoxItem> m_MyBoxRef;

        #endregion Fields

        #region Methods

        private void ArrayGroupItemsControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The old container is always detached, which is harmless if it was never attached;
            // the new one is attached only when loaded, otherwise Loaded does it.
            detachEvents(e.OldValue as IEntityContainer);

            if (!IsLoaded)
                return;

            attachEvents(e.NewValue as IEntityContainer);
        }

        private void DataContext_EntityRemoving(object sender, EntityRemovingEventArgs e)
        {
            // The orientation handler is removed on the raising thread, before the UI work is
            // queued.
            if (e.Entity is ISupportOrientation orientationSupporter)
            {
                orientationSupporter.Orientation.PropertyChanged -= Orientation_PropertyChanged;
            }

            Execute.OnUIThread(() =>
            {
                if (!IsLoaded)
                    return;

                // Entities removed while their group is relinking are not unlinked from their
                // control.
                if (sender is IGroup group && group.IsRelinking)
                    return;

                // Looks for the linked control bound to the removed entity; if none is found,
                // there is nothing to unlink.
                var linkedContentControl = this.FindChild<DesignerBoxLinkedContentControl>(x => x.DataContext == e.Entity);
                if (linkedContentControl == null)
                {
                    return;
                }

                linkedContentControl.Unlink(false, ActualWidth, ActualHeight, Orientation);
            });
        }

        private void ArrayGroupItemsControl_Unloaded(object sender, RoutedEventArgs e)
        {
            detachEvents(DataContext as IEntityContainer);
        }

        private void arrayGroupItemsControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Reuses the cached box when it is still alive; otherwise FindParent looks it up again
            // and the result, possibly null, is cached.
            if (!m_MyBoxRef.TryGetTarget(out DesignerBoxItem myBoxItem))
            {
                myBoxItem = this.FindParent<DesignerBoxItem>();
                m_MyBoxRef.SetTarget(myBoxItem);
            }
            attachEvents(DataContext as IEntityContainer);
        }

        private void container_EntityAdded(object sender, EntityAddedEventArgs e)
        {
            if (e.Entity is ISupportOrientation orientationSupporter)
            {
                // Removing before adding keeps exactly one subscription even when the same entity
                // is added again.
                orientationSupporter.Orientation.PropertyChanged -= Orientation_PropertyChanged;
                orientationSupporter.Orientation.PropertyChanged += Orientation_PropertyChanged;
            }

            Task.Factory.StartOnNextUiCycleRecursive(reorderZIndexes, 200);
        }

        private void Orientation_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any change on a member's orientation object refreshes the size of every linked child
            // and realigns it.
            Task.Factory.StartOnNextUiCycleRecursive(refreshAndRealign, 200);
        }

        private void attachEvents(IEntityContainer container)
        {
            if (container == null)
                return;

            container.EntityRemoving += DataContext_EntityRemoving;
            container.EntityAdded += container_EntityAdded;
        }

        private void detachEvents(IEntityContainer container)
        {
            if (container == null)
                return;

            container.EntityRemoving -= DataContext_EntityRemoving;
            container.EntityAdded -= container_EntityAdded;
        }

        /// <summary>
        /// Static callback registered with the property metadata; it forwards the new value to the
        /// instance method.
        /// </summary>
        private static void onOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ArrayGroupItemsControl)d).onOrientationChanged((Orientation)e.NewValue);
        }

        private void onOrientationChanged(Orientation orientation)
        {
            // Changes made before the control is loaded start no realign pass.
            if (!IsLoaded)
                return;

            Task.Factory.StartOnNextUiCycleRecursive(realignChilds);
        }

        private void realignChilds()
        {
            foreach (var item in this.FindChildren<DesignerBoxLinkedContentControl>())
            {
                item.Realign();
            }
        }

        private void refreshAndRealign()
        {
            // Unlike realignChilds, each child's size is refreshed before it is realigned.
            foreach (var item in this.FindChildren<DesignerBoxLinkedContentControl>())
            {
                item.RefreshSize();
                item.Realign();
            }
        }

        private void refreshRealignReorder()
        {
            var zIndex = 0;

            if (m_MyBoxRef.TryGetTarget(out DesignerBoxItem myBoxItem))
            {
                zIndex = Panel.GetZIndex(myBoxItem);
            }

            var linkedContentControls = this.FindChildren<DesignerBoxLinkedContentControl>().ToList();
            zIndex += linkedContentControls.Count;

            for (int i = 0; i < linkedContentControls.Count; i++)
            {
                var linkedContentControl = linkedContentControls[i];
                linkedContentControl.RefreshSize();
                linkedContentControl.Realign();

                if (!linkedContentControl.TryGetLinkedItem(out DesignerBoxItem linkedItem))
                {
                    continue;
                }
                Panel.SetZIndex(linkedItem, zIndex - i);
            }
        }

        /// <summary>
        /// Stacks each linked item above the parent box, with earlier children on top: with the box
        /// at z-index 5 and three children, the base becomes 8 and the linked items get 8, 7 and 6.
        /// Without a live parent box, the base is 0 plus the count. Children with no linked item
        /// are skipped but still use up their index.
        /// </summary>
        private void reorderZIndexes()
        {
            var zIndex = 0;

            if (m_MyBoxRef.TryGetTarget(out DesignerBoxItem myBoxItem))
            {
                zIndex = Panel.GetZIndex(myBoxItem);
            }

            var linkedContentControls = this.FindChildren<DesignerBoxLinkedContentControl>().ToList();
            zIndex += linkedContentControls.Count;

            for (int i = 0; i < linkedContentControls.Count; i++)
            {
                if (!linkedContentControls[i].TryGetLinkedItem(out DesignerBoxItem linkedItem))
                {
                    continue;
                }
                Panel.SetZIndex(linkedItem, zIndex - i);
            }
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            if (!IsLoaded)
                return;

            // Item changes while loaded realign the children; before loading they are ignored.
            Task.Factory.StartOnNextUiCycleRecursive(realignChilds, 200);
        }

        #endregion Methods

        #region DependencyProperties

        /// <summary>
        /// Defaults to Vertical; the change callback drives realignment.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation",
                                        typeof(Orientation),
                                        typeof(ArrayGroupItemsControl),
                                        new FrameworkPropertyMetadata(Orientation.Vertical,onOrientationChanged));
        #endregion DependencyProperties
    }
}
