/*
 * Provides a single lazily created entry that keeps all of BasePaw's default behavior.
 */
namespace Armonia.UI.ViewModels.TemplateRecent
{
    public class OpenProject : BasePaw
    {
        private static OpenProject m_istance;

        #region Properties
        public static OpenProject Istance
        {
            get { return m_istance ?? (m_istance = new OpenProject()); }
        }
        #endregion

        #region Constructors
        private OpenProject() { }
        #endregion
    }
}
