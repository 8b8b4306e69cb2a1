using System.Windows;
using System.Windows.Controls;
using DalroVio.Diagnostics;

namespace DalroVio.Audio.Models.Flexa.Views
{
  /// <summary>
  /// Interaction logic for SystemInfoNetworkConfigView.xaml
  /// </summary>
  public partial class SystemInfoNetworkConfigView : UserControl
  {
    /// <summary>
    /// Constructor for SystemInfoNetworkConfigView
    /// </summary>
    public SystemInfoNetworkConfigView()
    {
      // Only the markup is loaded; the network settings screen adds no handlers here.
      InitializeComponent();
    }
  }
}
