using Armonia.UI.ViewModels.SysMode;

namespace Armonia.UI.Views.SysMode
{
    /// <summary>
    /// The running-system window the system-mode manager opens when a deploy starts: its panel follows the deploy's
    /// state (deploying, this PC to confirm, failed with its errors, succeeded on its host).
    /// </summary>
    public partial class SystemRunningView
    {
        public SystemRunningView()
        {
            InitializeComponent();
        }

        private void Close_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            (DataContext as SystemRunningViewModel)?.Close();
        }
    }
}
