using DalroVio.Audio.Common.Windows.Validators;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Audio.Models.Flexa.Views
{
  /// <summary>
  /// Interaction logic for SystemInfoDanteConfigurationView.xaml
  /// </summary>
  public partial class SystemInfoDanteConfigurationView : UserControl
  {

    /// <summary>
    /// Constructor for SystemInfoDanteConfigurationView
    /// </summary>
    public SystemInfoDanteConfigurationView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Preview Execute handler for dante input name custom text box
    /// Verifies the text being input or pasted is valid for dante name and updates the behavior of the dante input name text box
    /// </summary>
    private void DanteDeviceName_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      if (sender is TextBox textBox)
      {
        //Pasted content is text but could not be validated=> block pasting and ignore the rest of the handler 
        if (e.Command == ApplicationCommands.Paste && !DanteNameValidator.Instance.ValidatePastedText(textBox.Text, textBox.CaretIndex))
        {
          // Marking the command handled stops the paste from ever reaching the text box, so the
          // existing name stays unchanged.
          e.Handled = true;
        }
      }
    }
  }
}
