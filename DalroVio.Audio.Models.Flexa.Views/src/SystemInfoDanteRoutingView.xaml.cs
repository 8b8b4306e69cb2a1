using DalroVio.Audio.Common.Windows.Validators;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Audio.Models.Flexa.Views
{
  /// <summary>
  /// Interaction logic for SystemInfoDanteRoutingView.xaml
  /// </summary>
  public partial class SystemInfoDanteRoutingView : UserControl
  {
    /// <summary>
    /// Constructor for SystemInfoDanteRoutingView
    /// </summary>
    public SystemInfoDanteRoutingView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Preview Execute handler for dante tx channel name text box
    /// Verifies the text being pasted is valid for a dante tx channel label and blocks the paste otherwise
    /// </summary>
    private void DanteDeviceTxChannelName_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      if (sender is TextBox textBox)
      {
        //Pasted content is text but could not be validated=> block pasting and ignore the rest of the handler 
        if (e.Command == ApplicationCommands.Paste && !DanteTxChannelLabelValidator.Instance.ValidatePastedText(textBox.Text))
        {
          // Handling the preview cancels the paste before the text box inserts anything.
          e.Handled = true;
        }
      }
    }
  }
}
