/*
 * Exposes one lazily created ButtonsViewStates, whose XAML content is loaded by
 * InitializeComponent in the private constructor the first time Istance is read.
 */
namespace Armonia.Workspace.Views.WsButtons
{
    public partial class ButtonsViewStates
    {
        #region Private Fields

        private static ButtonsViewStates m_istance;

        #endregion

        #region Public Properties

        public static ButtonsViewStates Istance
        {
            get { return m_istance ?? (m_istance = new ButtonsViewStates()); }
        }

        #endregion

        #region Public Constructors

        private ButtonsViewStates() { InitializeComponent(); }

        #endregion
    }
}
