/*
 * Keeps the layout of linked designer items in step with the entity container shown as this
 * control's data context. While the control is loaded, entities added to the container get an
 * orientation listener and trigger a deferred z-order pass. Removing entities lose that listener
 * and have their linked control unlinked on the UI thread. Orientation changes on any member
 * refresh sizes and realign. Changes to the control's own Orientation or its items realign every
 * DesignerBoxLinkedContentControl child on a later UI cycle. Subscriptions are made on Loaded and
 * dropped on Unloaded or when the data context is replaced.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using DalroVio.Controls.Designer;
using DalroVio.Entities;
using DalroVio.Entities.Windows.Interfaces;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Windows;

namespace DalroVio.Audio.Models.Groups.UI.Views
{
    public partial class ArrayGroupItemsControl
    {
        #region Public Static Readonly Fields

        /// <summary>
        /// Defaults to Vertical; each change goes to the instance handler, which does nothing until
        /// the control is loaded.
        /// </summary>
        public static readonly System.Windows.DependencyProperty OrientationProperty = System.Windows.DependencyProperty.Register(nameof(Orientation),
                                                                                                                                   typeof(System.Windows.Controls.Orientation),
                                                                                                                                   typeof(ArrayGroupItemsControl),
                                                                                                                                   new System.Windows.FrameworkPropertyMetadata(System.Windows.Controls.Orientation.Vertical,
                                                                                                                                                                                onOrientationChanged));

        #endregion Public Static Readonly Fields

        #region Private Readonly Fields

        /// <summary>
        /// Holds the parent DesignerBoxItem weakly so this control does not keep it alive; its
        /// z-index is the base for reordering linked items.
        /// </summary>
        private readonly System.WeakReference<DesignerBoxItem> m_MyBoxRef;

        #endregion Private Readonly Fields

        #region Public Properties

        public System.Windows.Controls.Orientation Orientation
        {
            get => (System.Windows.Controls.Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        #endregion Public Properties

        #region Public Constructors

        public ArrayGroupItemsControl()
        {
            // Starts with no target, so TryGetTarget fails until the first Loaded looks up the
            // parent box.
            m_MyBoxRef = new System.WeakReference<DesignerBoxItem>(null);
            InitializeComponent();

            Loaded += ArrayGroupItemsControl_Loaded;
            Unloaded += ArrayGroupItemsControl_Unloaded;
            DataContextChanged += ArrayGroupItemsControl_DataContextChanged;
        }

        #endregion Public Constructors

        #region Private Methods

        /// <summary>
        /// The old context is always detached, but the new one is attached only when loaded;
        /// otherwise Loaded attaches it later, which avoids a double subscription.
        /// </summary>
        private void ArrayGroupItemsControl_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            detachEvents(e.OldValue as IEntityContainer);

            if (!IsLoaded)
                return;

            attachEvents(e.NewValue as IEntityContainer);
        }

        /// <summary>
        /// The listener is removed at once, while the visual unlinking is marshalled to the UI
        /// thread through Execute.OnUIThread.
        /// </summary>
        private void DataContext_EntityRemoving(object sender, EntityRemovingEventArgs e)
        {
            detachOrientation(e.Entity);

            Execute.OnUIThread(() =>
            {
                if (!IsLoaded)
                    return;

                // Nothing is unlinked while the sending group reports IsRelinking.
                if (sender is IGroup groupSender && groupSender.IsRelinking)
                    return;

                // Matches the child whose DataContext is the removed entity by reference and
                // unlinks it with this control's current size and orientation; if no child
                // matches, nothing happens.
                var outputGroupControl = this.FindChild<DesignerBoxLinkedContentControl>(target => ReferenceEquals(target.DataContext, e.Entity));
                outputGroupControl?.Unlink(false, ActualWidth, ActualHeight, Orientation);
            });
        }

        /// <summary>
        /// Drops the subscriptions so a container that outlives this control does not keep it
        /// reachable.
        /// </summary>
        private void ArrayGroupItemsControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            detachEvents(DataContext as IEntityContainer);
        }

        private void ArrayGroupItemsControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Looks up the parent box only when the weak reference is empty or its target has been
            // collected.
            if (!m_MyBoxRef.TryGetTarget(out var myBox))
            {
                myBox = this.FindParent<DesignerBoxItem>();
                m_MyBoxRef.SetTarget(myBox);
            }

            attachEvents(DataContext as IEntityContainer);
        }

        private void container_EntityAdded(object sender, EntityAddedEventArgs e)
        {
            attachOrientation(e.Entity);
            // Only z-indexes are reordered here; sizes and alignment are handled by the
            // orientation and items-changed paths.
            Task.Factory.StartOnNextUiCycleRecursive(reorderZIndexes, 200);
        }

        private void Orientation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Task.Factory.StartOnNextUiCycleRecursive(refreshAndRealign, 200);
        }

        private void attachEvents(IEntityContainer container)
        {
            if (container is null)
                return;

            container.EntityRemoving += DataContext_EntityRemoving;
            container.EntityAdded += container_EntityAdded;
            // ToList takes a snapshot so the loop does not walk the live collection while
            // subscribing.
            foreach (var entity in container.Entities.ToList())
                attachOrientation(entity);
        }

        private void attachOrientation(IEntity entity)
        {
            if (!(entity is ISupportOrientation supportOrientation))
                return;

            // Removing before adding leaves at most one subscription per orientation object, even
            // when an entity is attached both from attachEvents and from EntityAdded.
            supportOrientation.Orientation.PropertyChanged -= Orientation_PropertyChanged;
            supportOrientation.Orientation.PropertyChanged += Orientation_PropertyChanged;
        }

        private void detachEvents(IEntityContainer container)
        {
            if (container is null)
                return;

            // Removing a handler that was never added has no effect, so detaching a container that
            // was never attached does no harm.
            container.EntityRemoving -= DataContext_EntityRemoving;
            container.EntityAdded -= container_EntityAdded;
            foreach (var entity in container.Entities.ToList())
                detachOrientation(entity);
        }

        private void detachOrientation(IEntity entity)
        {
            if (entity is ISupportOrientation supportOrientation)
                supportOrientation.Orientation.PropertyChanged -= Orientation_PropertyChanged;
        }

        /// <summary>
        /// Static metadata callback that routes the new value to the owning instance.
        /// </summary>
        private static void onOrientationChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            ((ArrayGroupItemsControl)d).onOrientationChanged((System.Windows.Controls.Orientation)e.NewValue);
        }

        private void onOrientationChanged(System.Windows.Controls.Orientation orientation)
        {
            if (!IsLoaded)
                return;

            // Only realigns; unlike the other deferred calls, no delay argument is passed.
            Task.Factory.StartOnNextUiCycleRecursive(realignChilds);
        }

        private void realignChilds()
        {
            foreach (var outputItemControl in this.FindChildren<DesignerBoxLinkedContentControl>())
                outputItemControl.Realign();
        }

        private void refreshAndRealign()
        {
            foreach (var outputItemControl in this.FindChildren<DesignerBoxLinkedContentControl>())
            {
                outputItemControl.RefreshSize();
                outputItemControl.Realign();
            }
        }

        /// <summary>
        /// Combines refreshAndRealign and reorderZIndexes in one pass over the linked children.
        /// </summary>
        private void refreshRealignReorder()
        {
            int maxZIndex = 0;
            if (m_MyBoxRef.TryGetTarget(out var myBox))
                maxZIndex = System.Windows.Controls.Panel.GetZIndex(myBox);

            var items = this.FindChildren<DesignerBoxLinkedContentControl>().ToList();
            maxZIndex += items.Count;

            for (int index = 0; index < items.Count; index++)
            {
                var contentControl = items[index];
                contentControl.RefreshSize();
                contentControl.Realign();

                if (contentControl.TryGetLinkedItem(out myBox))
                    System.Windows.Controls.Panel.SetZIndex(myBox, maxZIndex - index);
            }
        }

        /// <summary>
        /// Stacks linked items above the parent box in visual-tree order. For example, with a box
        /// z-index of 5 and three children, maxZIndex becomes 8 and the children get 8, 7 and 6, so
        /// earlier children draw on top. With no box, the base is 0 and they get 3, 2 and 1.
        /// </summary>
        private void reorderZIndexes()
        {
            int maxZIndex = 0;
            if (m_MyBoxRef.TryGetTarget(out var myBox))
                maxZIndex = System.Windows.Controls.Panel.GetZIndex(myBox);

            var items = this.FindChildren<DesignerBoxLinkedContentControl>().ToList();
            maxZIndex += items.Count;

            for (int index = 0; index < items.Count; index++)
            {
                if (items[index].TryGetLinkedItem(out myBox))
                    System.Windows.Controls.Panel.SetZIndex(myBox, maxZIndex - index);
            }
        }

        #endregion Private Methods

        #region Protected Methods

        /// <summary>
        /// Base handling runs first, then, once loaded, a realign of every linked child is
        /// scheduled with the same 200 argument used by the orientation listener.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            if (!IsLoaded)
                return;

            Task.Factory.StartOnNextUiCycleRecursive(realignChilds, 200);
        }

        #endregion Protected Methods
    }
}
