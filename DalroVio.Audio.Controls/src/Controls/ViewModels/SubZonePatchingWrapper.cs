/*
 * Wraps a sub-zone together with the zone wrapper it belongs to, and tracks whether it may
 * currently be selected.
 */
using DalroVio.Audio.Common.Windows.Zones.SubZones;

namespace DalroVio.Audio.Controls.ViewModels
{
    public class SubZonePatchingWrapper : DalroVio.BaseImplementations.ChildBase<ZonePatchingWrapper>
    {
        public bool CanBeSelected
        {
            get { return m_canBeSelected; }
            set
            {
                // Equal values return early, so OnPropertyChanged fires only on a real change.
                if (m_canBeSelected == value) return;
                m_canBeSelected = value;
                OnPropertyChanged("CanBeSelected");
            }
        }
        /// <summary>
        /// Starts true, so a new wrapper is selectable until set otherwise.
        /// </summary>
        private bool m_canBeSelected = true;

        public ISubZone SubZone { get; }


        public SubZonePatchingWrapper(ZonePatchingWrapper parent, ISubZone subZone)
        {
            this.Parent = parent;

            this.SubZone = subZone;
        }


    }
}
