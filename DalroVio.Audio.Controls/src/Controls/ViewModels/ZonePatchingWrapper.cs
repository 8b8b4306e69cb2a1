/*
 * Wraps one zone for the patching view model, exposing a wrapper per subzone and flags for the
 * view. The constructor builds the subzone wrappers from the zone's SubZones and subscribes to the
 * parent's SelectedSubZonesChanged, so selecting one of this zone's subzones elsewhere expands it.
 * Disposal undoes that subscription and disposes the subzone wrappers.
 */
using DalroVio.BaseImplementations;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using System.Linq;

namespace DalroVio.Audio.Controls.ViewModels
{
    public class ZonePatchingWrapper : ChildBase<ZonesAndSubZonesPatchingViewModel>
    {
        //**********************************************************************
        // Private Fields
        //**********************************************************************
        #region [.private fields.]
        private bool m_canBeSelected;
        private bool m_showSubZones;
        #endregion
        //**********************************************************************
        // Public Properties
        //**********************************************************************
        #region [.public properties.]
        public bool CanBeSelected
        {
            get { return m_canBeSelected; }
            set
            {
                if (m_canBeSelected == value)
                    return;
                m_canBeSelected = value;
                OnPropertyChanged(nameof(CanBeSelected));
            }
        }
        public bool ShowSubZones
        {
            get { return m_showSubZones; }
            set
            {
                if (m_showSubZones == value)
                    return;
                m_showSubZones = value;
                OnPropertyChanged(nameof(ShowSubZones));
            }
        }
        public IReadOnlyBindableList<SubZonePatchingWrapper> SubZones { get; }
        public IZone Zone { get; }
        #endregion
        //**********************************************************************
        // Construction
        //**********************************************************************
        #region [.construction.]
        public ZonePatchingWrapper(ZonesAndSubZonesPatchingViewModel parent, IZone zone)
        {
            // Selectable by default; the field is set directly, so no change notification fires
            // during construction.
            m_canBeSelected = true;
            // save the reference ref
            Parent = parent;
            Zone = zone;
            // Each subzone is mapped through initSubZoneWrapper, which passes this wrapper as the
            // new subzone wrapper's parent.
            SubZones = new FilteredReadOnlyBindableCollection<ISubZone, SubZonePatchingWrapper>(zone.SubZones, initSubZoneWrapper);
            parent.SelectedSubZonesChanged += Parent_SelectedSubZonesChanged;
        }
        #endregion
        //**********************************************************************
        // Private Methods (incl. EventHandlers)
        //**********************************************************************
        #region [.EventHandlers.]
        private void Parent_SelectedSubZonesChanged(object sender, SelectedSubZonesChangedEventArgs e)
        {
            // Only an added selection expands the list, and only when the added item is the very
            // instance wrapped by one of our subzone wrappers. Removals and clears leave
            // ShowSubZones as it is, so the list is never collapsed here.
            if (e.Action == PatchingSelectionAction.Added &&
                SubZones.Any(x => ReferenceEquals(e.Item, x.SubZone)))
                ShowSubZones = true;
        }
        #endregion
        /// <summary>
        /// Always returns true, so every subzone handed in gets its own new wrapper.
        /// </summary>
        private bool initSubZoneWrapper(ISubZone input, out SubZonePatchingWrapper output)
        {
            output = new SubZonePatchingWrapper(this, input);
            return true;
        }

        #region [.destruction.]
        protected override void DisposeManagedResources()
        {
            // Unsubscribe first, because the parent's event keeps a reference to this handler, and
            // so to this wrapper, until it is removed.
            Parent.SelectedSubZonesChanged -= Parent_SelectedSubZonesChanged;
            // do NOT dispose the parent, since we do NOT own it..,

            // dispose our child
            SubZones.TryDisposeIfPossible();
            // Each subzone wrapper is disposed here, since this wrapper created them all in
            // initSubZoneWrapper.
            foreach (var zone in SubZones)
                zone.Dispose();
            base.DisposeManagedResources();
        }
        #endregion
    }
}
