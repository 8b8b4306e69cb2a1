using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
  /// <summary>
  /// Interaction logic for SystemInfoGPXView.xaml
  /// </summary>
  public partial class SystemInfoGPXView : UserControl
  {
    /// <summary>
    /// Constructor for SystemInfoGPXView
    /// </summary>
    public SystemInfoGPXView()
    {
      // Only the markup is loaded; the general-purpose I/O screen has no handlers here.
      InitializeComponent();
    }
  }
}
