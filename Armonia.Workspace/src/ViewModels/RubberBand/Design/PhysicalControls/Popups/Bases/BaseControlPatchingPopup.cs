/*
 * Keeps a bindable, read-only list of zones that mirrors the zone entities in the workspace global
 * bar while the popup is active. On activation, base activation first subscribes
 * GlobalEntities_CollectionChanged through AttatchEvents, then FillZones rebuilds the list from
 * the full global collection. Later adds and removes are applied one notification at a time, and
 * deactivation empties the list before the base detaches the handler. Two mouse helpers work on
 * the selected entity: GetClickedZone turns a single click on a Border into its zone, and the None
 * handler clears the entity's controlled zones.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Windows.PhysicalEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Network;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups.Bases
{
    public class BaseControlPatchingPopup<TEntity> : BasePatchingPopup<TEntity> where TEntity : class, ICanControlZones
    {
        #region [ Fields ]

        private readonly ThreadSafeObservableCollection<IZone> m_zones;

        #endregion

        #region [ Properties ]

        public ReadOnlyBindableCollection<IZone> Zones { get; }

        #endregion

        #region [ Ctor ]

        public BaseControlPatchingPopup(Workspace currentWorkspace)
            : base(currentWorkspace)
        {
            m_zones = new ThreadSafeObservableCollection<IZone>();
            Zones = m_zones.AsReadOnlyBindable<IZone>();
        }

        #endregion

        #region [ Methods ]

        /// <summary>
        /// Applies additions before removals, so for a Replace both lists are processed. OfType
        /// drops any item that is not an IZone. A Reset carries neither list and leaves m_zones as
        /// it is until the next FillZones.
        /// </summary>
        private void GlobalEntities_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                var source = e.NewItems.OfType<IZone>();
                m_zones.AddRange(source);
            }

            if (e.OldItems != null)
            {
                var source = e.OldItems.OfType<IZone>();
                m_zones.RemoveRange(source);
            }
        }

        public virtual void Zone_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        protected IZone GetClickedZone(object sender, MouseButtonEventArgs e)
        {
            // Only a single click counts: the second press of a double click has ClickCount 2 and
            // yields null.
            if (e.ClickCount != 1)
                return null;

            var border = sender as Border;
            if (border == null)
                return null;
            // The zone comes from the Border's DataContext, so the zone template must bind each
            // zone to a Border that carries this handler.
            return border.DataContext as IZone;
        }

        public override void None_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(e.ClickCount != 1)
                return;
            SelectedPhysical.ClearControlledZones();
        }

        protected override void AttatchEvents()
        {
            // Removing before adding keeps exactly one subscription when the popup is activated
            // more than once, because removing a handler that is not attached does nothing.
            CurrentWorkspace.WorkspaceGlobalBar.GlobalZonesEntities.CollectionChanged -= GlobalEntities_CollectionChanged;
            CurrentWorkspace.WorkspaceGlobalBar.GlobalZonesEntities.CollectionChanged += GlobalEntities_CollectionChanged;
        }

        protected override void DetachEvents()
        {
            CurrentWorkspace.WorkspaceGlobalBar.GlobalZonesEntities.CollectionChanged -= GlobalEntities_CollectionChanged;
        }

        protected virtual void FillZones()
        {
            // Notifications stay off during the clear and refill and are switched back on before
            // Refresh, so the rebuild is published only after the list is complete.
            m_zones.IsNotifying = false;
            m_zones.Clear();
            var source = CurrentWorkspace.WorkspaceGlobalBar.GlobalZonesEntities.OfType<IZone>();
            m_zones.AddRange(source);
            m_zones.IsNotifying = true;
            m_zones.Refresh();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            FillZones();
        }

        protected override void OnDeactivate(bool close)
        {
            // The list is cleared while the handler is still attached, because base.OnDeactivate
            // is what calls DetachEvents.
            m_zones.Clear();
            base.OnDeactivate(close);
        }

        #endregion
    }
}
