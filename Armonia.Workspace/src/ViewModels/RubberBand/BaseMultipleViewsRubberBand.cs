/*
 * Hosts one inner rubber band, ActualViewModel, and keeps its activation in step with this outer
 * one. Swapping the inner view deactivates the old one and activates the new one only while the
 * outer one is active. The outer one's own activation and deactivation are passed down to
 * whichever inner view is set. By default, each swap also clears all workspace selections.
 */
using Armonia.Workspace.States;

namespace Armonia.Workspace.ViewModels.RubberBand
{
    public abstract class BaseMultipleViewsRubberBand : BaseRubberBand
    {
        #region Fields

        private BaseRubberBand m_actualViewModel;

        #endregion Fields

        #region Properties

        protected virtual bool ClearSelectionOnActiveItemChange => true;

        public BaseRubberBand ActualViewModel
        {
            get => m_actualViewModel;
            set
            {
                if (m_actualViewModel == value)
                    return;

                // The old view is deactivated without closing, so it can be set again later.
                if (m_actualViewModel != null)
                    m_actualViewModel.Deactivate(false);

                m_actualViewModel = value;

                // A view set while the outer one is inactive waits for OnActivate to activate it.
                if (m_actualViewModel != null && IsActive)
                    m_actualViewModel.Activate();

                NotifyOfPropertyChange(nameof(ActualViewModel));

                // Derived classes return false from ClearSelectionOnActiveItemChange to keep the
                // workspace selection across swaps.
                if (ClearSelectionOnActiveItemChange)
                    CurrentWorkspace.ClearAllSelections();
            }
        }

        #endregion Properties

        #region Constructors

        protected BaseMultipleViewsRubberBand(BaseWorkspaceState parent) : base(parent)
        {
        }

        #endregion Constructors

        #region Methods
        protected override void OnActivate()
        {
            base.OnActivate();

            if (ActualViewModel != null)
                ActualViewModel.Activate();
        }

        /// <summary>
        /// The inner view is deactivated before the base, the reverse of OnActivate, which
        /// activates it after the base.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            if (ActualViewModel != null)
                ActualViewModel.Deactivate(close);

            base.OnDeactivate(close);
        }

        #endregion Methods
    }
}
