/*
 * Provides one shared rubber band with no workspace state, created the first time Istance is read
 * and reused afterwards.
 */
using Armonia.Workspace.States;

namespace Armonia.Workspace.ViewModels.RubberBand
{
    public class EmptyRubberBand : BaseRubberBand
    {
        #region Properties
        private static EmptyRubberBand m_istance;
        public static EmptyRubberBand Istance
        {
            get
            {
                if (m_istance == null)
                    m_istance = new EmptyRubberBand(null);

                return m_istance;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Private, so Istance is the only way to get one. The null parent passes the check below
        /// and makes event attaching a no-op.
        /// </summary>
        private EmptyRubberBand(BaseWorkspaceState parent) : base(parent)
        {
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Accepts only null, so this type can never be bound to a real state.
        /// </summary>
        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state == null;
        }
        #endregion Methods
    }

}
