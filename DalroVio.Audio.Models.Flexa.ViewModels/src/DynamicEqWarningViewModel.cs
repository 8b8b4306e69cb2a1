/*
 * Dialog view model for the dynamic EQ warning: it holds whether the user asked to hide the
 * warning and closes with a true or false result, and its opener reads HideWarning after closing.
 */
using DalroVio.MVVM.Windows;


namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class DynamicEqWarningViewModel : BaseScreen
    {
        private bool m_hideWarning;


        public bool HideWarning
        {
            get => m_hideWarning;
            set
            {
                if (m_hideWarning == value)
                {
                    return;
                }
                m_hideWarning = value;
                NotifyOfPropertyChange(nameof(HideWarning));
            }
        }


        public void Cancel()
        {
            // Cleared first, so a cancelled dialog never reports a hide request.
            HideWarning = false;
            TryClose(false);
        }

        public void Confirm()
        {
            TryClose(true);
        }
    }
}
