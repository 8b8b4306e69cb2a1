/*
 * Loads a source patching item template, exposes one lazily created shared instance, and filters
 * paste commands on two text boxes. Each handler runs before its command executes. When the
 * command is Paste and the matching validator rejects the text, the handler marks the event
 * handled, which cancels the paste. Every other command passes through untouched.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Common.Windows.Validators;

namespace Armonia.Workspace.Views.RubberBand.Design.SourceSettingsPatchingPopups.Themes;
public partial class SourcePatchingItemTemplate
{
    private static SourcePatchingItemTemplate m_istance;
    public static SourcePatchingItemTemplate Istance => m_istance ?? (m_istance = new SourcePatchingItemTemplate());

    public SourcePatchingItemTemplate()
    {
        InitializeComponent();
    }

    private void DanteDeviceName_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
    {
        if(sender is not TextBox textBox) return;
        if(e.Command == ApplicationCommands.Paste)
        {
            // The device name validator receives both the current text and the caret position.
            var itemTemplatePasteEnable = DanteNameValidator.Instance.ValidatePastedText(textBox.Text, textBox.CaretIndex);
            if(!itemTemplatePasteEnable)
                e.Handled = true;
        }
    }

    private void DanteDeviceTxChannelName_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
    {
        if (sender is not TextBox textBox) return;
        if(e.Command == ApplicationCommands.Paste)
        {
            // Only the current text is passed here, with no caret position.
            var itemTemplatePasteEnable = DanteTxChannelLabelValidator.Instance.ValidatePastedText(textBox.Text);
            if(!itemTemplatePasteEnable)
                e.Handled = true;
        }
    }
}
