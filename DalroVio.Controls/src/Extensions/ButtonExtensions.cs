using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;

namespace DalroVio.Controls.Extensions
{
    public static class ButtonExtensions
    {
        public static bool PerformClick(this Button button)
        {
            //button implements System.Windows.Automation.Provider.IInvokeProvider method Invoke
            //same function is used When button is pressed using keyboard with input focus,
            //or using input redirection when the button is pressed from an assistive technology product

            var provider = new ButtonAutomationPeer(button).GetPattern(PatternInterface.Invoke) as IInvokeProvider;
            if (provider == null)
                return false;

            if (!button.IsEnabled)
                return false;

            provider.Invoke();
            return true;
        }
    }
}
