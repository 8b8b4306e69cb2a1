/*
 * Keeps the designer child controls of an items control aligned with its layout. While loaded, it
 * subscribes to the data context's entity add and remove events. It tracks added entities that
 * support orientation and listens to their Orientation objects. A change there, a change of this
 * control's own Orientation, or a change to its items schedules a realign of every
 * DesignerBoxLinkedContentControl child on a later UI cycle. Removing an entity unlinks its
 * matching child, unless the sending group is relinking.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Entities;
using DalroVio.Controls.Extensions;
using DalroVio.Windows;
using Caliburn.Micro;
using System.Windows.Threading;
using DalroVio.Windows.Grouping;
using System.ComponentModel;

namespace DalroVio.Audio.Models.Groups
{
    public partial class ArrayGroupItemsControl : ItemsControl
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ArrayGroupItemsControl),
            new FrameworkPropertyMetadata(Orientation.Vertical, onOrientationChanged));

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }
       
        /// <summary>
        /// Entities whose Orientation change notifications this control handles. Every access locks
        /// on the list itself.
        /// </summary>
        readonly List<ISupportOrientation> orientationEntities = new List<ISupportOrientation>();

        public ArrayGroupItemsControl()
        {
            this.InitializeComponent();
            Loaded += ArrayGroupItemsControl_Loaded;
            Unloaded += ArrayGroupItemsControl_Unloaded;
            DataContextChanged += ArrayGroupItemsControl_DataContextChanged;
        }

        void ArrayGroupItemsControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Handlers are detached from the old entities before the list is cleared. Clearing
            // first would leave those entities subscribed with no way to reach them.
            detachEvents(e.OldValue as IEntityContainer);
            setOrientationHandlers(false);
            lock (orientationEntities) orientationEntities.Clear();
            // While unloaded, subscribing to the new container is left to the Loaded handler.
            if (!IsLoaded)
                return;

            attachEvents(e.NewValue as IEntityContainer);
        }

        void DataContext_EntityRemoving(object sender, EntityRemovingEventArgs e)
        {
            // Unsubscribing happens before the UI dispatch, so the removed entity stops scheduling
            // realigns at once.
            if (e.Entity is ISupportOrientation)
            {
                ((ISupportOrientation)e.Entity).Orientation.PropertyChanged -= Orientation_PropertyChanged;
                lock (orientationEntities) orientationEntities.Remove((ISupportOrientation)e.Entity);
            }

            Execute.OnUIThread(() =>
            {
                if (!IsLoaded) return;

                var group = sender as IGroup;
                // During a relink the child is left linked.
                if (group != null && group.IsRelinking) return;

                // If no child has the removed entity as its DataContext, nothing is shown for it
                // and nothing is unlinked.
                var childControl = VisualTreeHelper.FindChild<DesignerBoxLinkedContentControl>(this, x => x.DataContext == e.Entity);
                if (childControl == null)
                    return;

                // The control's current size and orientation are passed so the child can unlink
                // against the present layout.
                childControl.Unlink(false, ActualWidth, ActualHeight, Orientation);
            });
        }

        void ArrayGroupItemsControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // The tracked list is kept here, so Loaded can subscribe to the same entities again.
            detachEvents(DataContext as IEntityContainer);
            setOrientationHandlers(false);
        }

        void ArrayGroupItemsControl_Loaded(object sender, RoutedEventArgs e)
        {
            attachEvents(DataContext as IEntityContainer);
            setOrientationHandlers(true);
        }

        void attachEvents(IEntityContainer container)
        {
            if (container == null) return;
            container.EntityRemoving += DataContext_EntityRemoving;
            container.EntityAdded += container_EntityAdded;
        }

        void container_EntityAdded(object sender, EntityAddedEventArgs e)
        {
            if (e.Entity is ISupportOrientation)
            {
                ((ISupportOrientation)e.Entity).Orientation.PropertyChanged -= Orientation_PropertyChanged;
                ((ISupportOrientation)e.Entity).Orientation.PropertyChanged += Orientation_PropertyChanged;
                lock (orientationEntities)
                {
                    if (!orientationEntities.Contains((ISupportOrientation)e.Entity))
                        orientationEntities.Add((ISupportOrientation)e.Entity);
                }
            }
        }

        void Orientation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Unlike an items change, this path refreshes each child's size before realigning it.
            Task.Factory.StartOnNextUiCycle(refreshAndRealign, 200);
        }

        void refreshAndRealign()
        {
            foreach (var child in VisualTreeHelper.FindChildren<DesignerBoxLinkedContentControl>(this))
            {
                child.RefreshSize();
                child.Realign();
            }
        }
        
        void detachEvents(IEntityContainer container)
        {
            if (container == null) return;
            container.EntityRemoving -= DataContext_EntityRemoving;
            container.EntityAdded -= container_EntityAdded;
        }

        void setOrientationHandlers(bool attach)
        {
            // Each entity is unsubscribed first, so calling this with attach set to true never
            // doubles a handler.
            lock (orientationEntities)
            {
                foreach (var entity in orientationEntities)
                {
                    entity.Orientation.PropertyChanged -= Orientation_PropertyChanged;
                    if (attach)
                        entity.Orientation.PropertyChanged += Orientation_PropertyChanged;
                }
            }
        }

        static void onOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ArrayGroupItemsControl)d).onOrientationChanged((Orientation)e.NewValue);
        }

        void onOrientationChanged(Orientation orientation)
        {
            // Orientation changes made while unloaded schedule no realign.
            if (!IsLoaded)
                return;

            Task.Factory.StartOnNextUiCycle(realignChilds);
        }

        void realignChilds()
        {
            foreach (var child in VisualTreeHelper.FindChildren<DesignerBoxLinkedContentControl>(this))
            {
                child.Realign();
            }
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The base handler runs first so the items are updated before the realign is
            // scheduled. Only alignment is redone here, without a size refresh.
            base.OnItemsChanged(e);
            if (!IsLoaded)
                return;

            Task.Factory.StartOnNextUiCycle(realignChilds, 200);
        }
    }
}
