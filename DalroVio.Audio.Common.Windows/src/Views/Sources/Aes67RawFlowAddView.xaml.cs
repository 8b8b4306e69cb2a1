/*
 * Code-behind for a user control that checks paste commands on a name text box and cancels the
 * paste when the name validator rejects it at the caret position.
 */
using DalroVio.Audio.Common.Windows.Validators;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Audio.Common.Windows.Views.Sources
{
    public partial class Aes67RawFlowAddView : UserControl
    {
        #region Constructors

        /// <inheritdoc/>
        public Aes67RawFlowAddView()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        private void TbSapName_OnPreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Setting Handled in the preview phase stops the paste from running, while other
            // commands and senders that are not a TextBox pass through untouched.
            if (sender is TextBox tb &&
                e.Command == ApplicationCommands.Paste &&
                !DanteNameValidator.Instance.ValidatePastedText(tb.Text, tb.CaretIndex))
                e.Handled = true;
        }

        #endregion
    }
}
