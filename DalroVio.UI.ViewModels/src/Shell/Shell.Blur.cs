/*
 * Shell flag for showing a blur. It raises change notification only when the value actually
 * changes, so repeated identical sets are silent.
 */
namespace DalroVio.UI.ViewModels.Shell
{
    public partial class Shell
    {
        private bool m_showBlur;
        public bool ShowBlur
        {
            get
            {
                return m_showBlur;
            }
            set
            {
                if (m_showBlur == value)
                {
                    return;
                }

                m_showBlur = value;
                NotifyOfPropertyChange(() => ShowBlur);
            }
        }
    }
}
