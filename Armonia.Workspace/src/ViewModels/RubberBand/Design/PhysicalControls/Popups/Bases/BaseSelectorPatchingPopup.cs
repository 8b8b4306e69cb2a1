/*
 * Adds a selected position to a patching popup for a selector entity. The setter compares by
 * reference and calls OnSelectedPositionChanged before raising the property notification, so an
 * override has already acted by the time bindings refresh. Clear goes through the same setter with
 * null, which means the hook receives null unless the position was already null, in which case
 * nothing runs.
 */
using DalroVio.Audio.Windows.PhysicalEntities;
using DalroVio.Collections.ObjectModel;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups.Bases
{
    public abstract class BaseSelectorPatchingPopup<TSelector, TPosition> : BasePatchingPopup<TSelector>, ISelectorPopupBase<TSelector, TPosition>
        where TSelector : class, ISelectorEntity<TPosition>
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

        protected BaseSelectorPatchingPopup(Workspace currentWorkspace)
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
