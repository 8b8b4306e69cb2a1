using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using DalroVio.MVVM.Windows.MessageBoxes;
using DalroVio.Audio.Common.Localization;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.Graphics;
using DalroVio.MVVM;
using DalroVio.MVVM.CardedMessageBox;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;

namespace Armonia.UI.ViewModels.MessageBox
{
    /// <summary>
    /// Creates an instance of GifMessageBox, use this to create dynamic messages to the users that
    /// doesn't need formatting
    /// </summary>
    public class GifMessageBox : LocalizableScreen, ICardedMessageBox, IHaveCustomDimensions
    {
        #region Variables

        public const Double WIDTH = 700;
        public const Double HEIGHT = 510;
        public const Double GIF_WIDTH = 323;
        public const Double GIF_HEIGHT = 192;

        //Result that will be present in the callback when this value is confirmed
        readonly String m_confirmedResult;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Gets the result of the dialog. Null if not selected
        /// </summary>
        public CardedMessageBoxResult Result { get; private set; }

        #region IHaveCustomDimensions
        /// <summary>
        /// Gets the height.
        /// </summary>
        public Double Height { get; }

        /// <summary>
        /// Gets the width.
        /// </summary>
        public Double Width { get; }
        #endregion IHaveCustomDimensions

        /// <summary>
        /// Gets the title.
        /// </summary>
        public String Title { get; }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public String Message { get; }

        /// <summary>
        /// Gets the confirm button text.
        /// </summary>
        public string ConfirmButtonText { get; }

        /// <summary>
        /// Gets the cancel button text.
        /// </summary>
        public string CancelButtonText { get; }

        public string GifSource { get; }

        public double GifWidth { get; }

        public double GifHeight { get; }

        public bool ShowXButton { get; }
        #endregion

        #region Constructors

        public GifMessageBox(string gifSource, string title, string message, string confirmButton, string confirmedResult, string cancelButton, double gifWidth, double gifHeight, bool showXButton)
        {
            GifSource = gifSource;
            Title = title;
            Message = message;
            // A null button text falls back to the localized Confirm or Cancel string; an empty
            // string is kept as it is.
            ConfirmButtonText = confirmButton ?? LocalizationManager.GetResource<String>(AudioCommonTextKeys.Confirm);
            CancelButtonText = cancelButton ?? LocalizationManager.GetResource<String>(AudioCommonTextKeys.Cancel);
            ShowXButton = showXButton;

            m_confirmedResult = confirmedResult;

            Width = WIDTH;
            Height = HEIGHT;

            // The factory defaults the size to NaN, and NaN > 0 is false, so a missing size, zero
            // or a negative value all get the default.
            GifWidth = gifWidth > 0 ? gifWidth : GIF_WIDTH;
            GifHeight = gifHeight > 0 ? gifHeight : GIF_HEIGHT;
        }
        #endregion

        #region CreateCardedMessageBox

        /// <summary>
        /// Creates a <see cref="GifMessageBox"/> instance based on the passed parameters and export it for the container
        /// </summary>
        [Export(typeof(CreateGifMessageBox))]
        private static ICardedMessageBox createGifMessageBox(String gifSource, String title = null, String message = null, String confirmButton = null, String confirmedResult = null, String cancelButton = null, Double gifWidth = Double.NaN, Double gifHeight = Double.NaN, bool showXButton = true)
        {
            return new GifMessageBox(gifSource, title, message, confirmButton, confirmedResult, cancelButton, gifWidth, gifHeight, showXButton);
        }

        #endregion CreateCardedMessageBox

        #region ICardedMessageBox

        /// <summary>
        /// Escape counts as cancel, the same as the cancel button.
        /// </summary>
        public void OnKeyDown(KeyEventArgs eventArgs)
        {
            if (eventArgs.Key == Key.Escape)
            {
                SignalCancel();
            }
        }

        protected override void OnDeactivate(Boolean close)
        {
            //When closing the window and no confirm was received, cancel confirmation
            if (Result == null)
                Result = new CardedMessageBoxResult(true, null);

            base.OnDeactivate(close);
        }
        #endregion


        public void SignalCancel()
        {
            Result = new CardedMessageBoxResult(true, null);
            TryClose();
        }

        public void SignalConfirm()
        {
            // A confirm with no confirmedResult reports "Confirmed".
            Result = new CardedMessageBoxResult(false, m_confirmedResult ?? "Confirmed");
            TryClose();
        }
    }
}
