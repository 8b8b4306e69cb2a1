using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using System.Windows.Media;
using DalroVio.MVVM.Windows.MessageBoxes;
using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;
using DalroVio.MVVM.ImageMessageBox;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;

namespace Armonia.UI.ViewModels.MessageBox
{
    /// <summary>
    /// Creates an instance of ImageMessageBox, use this to create dynamic messages to the users that
    /// doesn't need formatting
    /// </summary>
    public class ImageMessageBox : LocalizableScreen, IImageMessageBox
    {
        #region Properties

        /// <summary>
        /// Gets the result of the message.
        /// </summary>
        public ImageMessageBoxResult Result { get; private set; }

        /// <summary>
        /// Gets the cancel button text.
        /// </summary>
        public string CancelButtonText { get; }

        /// <summary>
        /// size: 116x116px
        /// </summary>
        public Brush ImageBrush { get; }

        /// <summary>
        /// Gets the confirm button text.
        /// </summary>
        public string ConfirmButtonText { get; }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Gets the sub message.
        /// </summary>
        public string SubMessage { get; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        public string Title { get; }
        #endregion

        #region Constructors

        public ImageMessageBox(String title, String message, String subMessage, Brush imageBrush, String confirmButton, String cancelButton)
        {
            Title = title;
            Message = message;
            SubMessage = subMessage;
            ImageBrush = imageBrush;
            // A null button text falls back to the localized Confirm or Cancel string.
            ConfirmButtonText = confirmButton ?? LocalizationManager.GetResource<String>(AudioCommonTextKeys.Confirm);
            CancelButtonText = cancelButton ?? LocalizationManager.GetResource<String>(AudioCommonTextKeys.Cancel);
        }
        #endregion

        #region CreateCardedMessageBox

        /// <summary>
        /// Creates a <see cref="ImageMessageBox"/> instance based on the passed parameters and export it for the container
        /// </summary>
        [Export(typeof(CreateImageMessageBox))]
        private static IImageMessageBox createImageMessageBox(String message, String title = null, String subMessage = null,
            Brush imageBrush = null, String confirmButton = null, String cancelButton = null)
        {
            return new ImageMessageBox(title, message, subMessage, imageBrush, confirmButton, cancelButton);
        }
        #endregion

        #region ICardedMessageBox

        /// <summary>
        /// Escape closes through SignalClose, which reports a cancel.
        /// </summary>
        public void OnKeyDown(KeyEventArgs eventArgs)
        {
            if (eventArgs.Key == Key.Escape)
            {
                SignalClose();
            }
        }

        public void SignalCancel()
        {
            // The first argument is true for a cancel; confirm passes false with the "Confirmed"
            // payload.
            Result = new ImageMessageBoxResult(true, null);
            TryClose();
        }

        public void SignalClose()
        {
            SignalCancel();
        }

        public void SignalConfirm()
        {
            Result = new ImageMessageBoxResult(false, "Confirmed");
            TryClose();
        }
        #endregion
    }
}
