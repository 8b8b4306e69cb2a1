/*
 * A base for popups that patch a selector control; it adds a selected position to the shared zone
 * list. Setting the position calls OnSelectedPositionChanged before the property-change
 * notification, so subclasses update first. SelectedSelector is SelectedPhysical cast to a
 * selector, and it is null when the physical is not one.
 */
using DalroVio.Audio.Windows.PhysicalEntities;
using System.Linq.Expressions;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups
{
    public abstract class SelectorPatchingPopupBase : ControlPatchingPopupBase
    {
        private ISelectorPosition m_selectedPosition;

        public ISelectorPosition SelectedPosition
        {
            get
            {
                return m_selectedPosition;
            }

            set
            {
                if (m_selectedPosition == value)
                {
                    return;
                }

                m_selectedPosition = value;

                // The hook runs only on a real change, so assigning the same position again does
                // not call it.
                OnSelectedPositionChanged(m_selectedPosition);
                NotifyOfPropertyChange(() => SelectedPosition);
            }
        }

        public ISelectorEntity SelectedSelector => SelectedPhysical as ISelectorEntity;

        protected SelectorPatchingPopupBase(Workspace currentWorkspace) : base(currentWorkspace)
        {
        }

        protected virtual void OnSelectedPositionChanged(ISelectorPosition position)
        {
        }

        /// <summary>
        /// Resetting to null runs the hook with null if a position was set.
        /// </summary>
        public virtual void Clear()
        {
            SelectedPosition = null;
        }

    }
}
