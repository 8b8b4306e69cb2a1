/*
 * Combines the position selection of a selector popup with the zone list and zone click handling
 * of BaseControlPatchingPopup, for selectors that can also control zones. SelectedPosition
 * compares by reference, then runs the OnSelectedPositionChanged hook ahead of the change
 * notification. Clear assigns null through that setter. It only resets the position and does not
 * touch the zone list, which is refilled on activation and emptied on deactivation.
 */
using DalroVio.Audio.Windows.PhysicalEntities;
using DalroVio.Audio.Common.Windows.PhysicalEntities;
using DalroVio.Collections.ObjectModel;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups.Bases
{
    public abstract class BaseSelectorZonePatchingPopup<TSelector, TPosition> : BaseControlPatchingPopup<TSelector>, ISelectorPopupBase<TSelector, TPosition>
        where TSelector : class, ISelectorEntity<TPosition>, ICanControlZones
        where TPosition : class, ISelectorPosition
    {
        #region [ Fields ]

        private TPosition m_selectedPosition;

        #endregion

        #region [ Properties ]

        public TPosition SelectedPosition
        {
            get
            {
                return m_selectedPosition;
            }
            set
            {
                if(ReferenceEquals(m_selectedPosition, value))
                    return;
                m_selectedPosition = value;
                OnSelectedPositionChanged(m_selectedPosition);
                NotifyOfPropertyChange(() => SelectedPosition);
            }
        }

        #endregion

        #region [ Ctor ]

        protected BaseSelectorZonePatchingPopup(Workspace currentWorkspace)
            : base(currentWorkspace)
        {
        }

        #endregion

        #region [ Methods ]

        protected virtual void OnSelectedPositionChanged(TPosition position)
        {
        }

        public virtual void Clear()
        {
            SelectedPosition = null;
        }

        #endregion
    }
}
