using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
  /// <summary>
  /// Interaction logic for SystemInfoDanteSettingsView.xaml
  /// </summary>
  public partial class SystemInfoDanteSettingsView : UserControl
  {
    /// <summary>
    /// Constructor for SystemInfoDanteSettingsView
    /// </summary>
    public SystemInfoDanteSettingsView()
    {
      // This screen has no code-behind logic; its behavior comes from its markup and bindings.
      InitializeComponent();
    }
  }
}
