using System;
using System.ComponentModel.Composition;
using System.Windows;
using Armonia.Common;
using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.Windows.Extensions;
using DalroVio.Audio.Common.Localization;
using DalroVio.Windows.Input;
using System.Windows.Input;
using DalroVio.MVVM.Windows.MessageBoxes;
using System.Globalization;
using DalroVio.MVVM.Windows.Extensions;

namespace Armonia.UI.ViewModels.MessageBox
{
    /// <summary>
    /// Dynamically create message boxes
    /// </summary>
    public class MessageBox : LocalizableScreen, IMessageBox, ILocalized
    {
        #region Variables
        /// <summary>
        /// Set only by SetResult; CanClose refuses to close until the user has answered.
        /// </summary>
        private Boolean m_HasAnswered;
        private String m_Message;
        private MessageBoxResult m_Result;
        #endregion

        #region CreateMessageBox
        /// <summary>
        /// Creates a <see cref="MessageBox"/> instance based on the passed parameters and export it for the container
        /// </summary>
        [Export(typeof(CreateMessageBox))]
        private static IMessageBox CreateMessageBox(
        String message,
        String title,
        MessageBoxButton buttons = MessageBoxButton.OK,
        MessageBoxImage image = MessageBoxImage.Information,
        MessageBoxResult defaultResult = MessageBoxResult.OK)
        {
            return new MessageBox(message, title, buttons, image, defaultResult);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the message of this message box.
        /// </summary>
        public String Message
        {
            get { return m_Message; }
            set
            {
                SetMessage(value);
            }
        }

        /// <summary>
        /// Gets the image of the message box
        /// </summary>
        public MessageBoxImage Image { get; private set; }

        /// <summary>
        /// Gets the buttons of the message box
        /// </summary>
        public MessageBoxButton Buttons { get; private set; }

        /// <summary>
        /// Gets or sets the parent view
        /// </summary>
        public IViewAware Parent
        {
            get { return GetParent() as IViewAware; }
            set { SetParent(value); }
        }

        /// <summary>
        /// Gets or sets the default result of the message box on the first time opening
        /// </summary>
        public MessageBoxResult DefaultResult { get; private set; }

        /// <summary>
        /// Gets the culture
        /// </summary>
        public CultureInfo Culture
        {
            get { return this.GetCurrentCulture(); }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Creates an instance of message box with the passed parameters
        /// </summary>
        /// <param name="message">The message</param>
        /// <param name="title">The title (optional)</param>
        /// <param name="buttons">The buttons (defaults to <see cref="MessageBoxButton.OK"/>)</param>
        /// <param name="image">The image (defaults to <see cref="MessageBoxImage.Information"/>)</param>
        /// <param name="defaultResult">The default result when showing</param>
        public MessageBox(String message, String title = null, MessageBoxButton buttons = MessageBoxButton.OK,
            MessageBoxImage image = MessageBoxImage.Information, MessageBoxResult defaultResult = MessageBoxResult.OK)
        {
            DisplayName = title ?? String.Empty;
            Message = message;
            Buttons = buttons;
            Image = image;
            DefaultResult = defaultResult;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the result picked by the user
        /// </summary>
        /// <returns></returns>
        public MessageBoxResult GetResult()
        {
            return m_Result;
        }

        /// <summary>
        /// Called when user is trying to close the dialog
        /// </summary>
        /// <param name="callback"></param>
        public override void CanClose(Action<Boolean> callback)
        {
            if (m_HasAnswered)
                base.CanClose(callback);
            else
                callback(false);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Called when user set a new message
        /// Check if the value has changed and if so, notify the change
        /// </summary>
        private void SetMessage(String value)
        {
            if (string.Equals(m_Message, value))
                return;

            m_Message = value;
            NotifyOfPropertyChange(() => Message);
        }

        /// <summary>
        /// Called when the user selects a result
        /// </summary>
        private void SetResult(MessageBoxResult result)
        {
            // Rejects a result the shown buttons cannot produce; for example, Yes on an OK-only
            // box throws here.
            if (!Buttons.Supports(result))
                throw new InvalidOperationException(
                    String.Format(
                        "The result {0} is not supported (available buttons: {1})", result, Buttons));

            m_Result = result;
            // Set before TryClose, since TryClose calls CanClose and needs this flag to be true.
            m_HasAnswered = true;

            //Close
            TryClose();
        }
        #endregion

        public ICommand EscOnClick
        {
            // Returns a new command on every read; it runs the same cancel mapping as
            // ButtonCancel.
            get { return new DelegateCommand(ButtonCancel); }
        }

        #region IMessageBox

        public void ButtonCancel()
        {
            // Maps Escape or cancel to the closest result the shown buttons allow: Cancel where it
            // exists, No for YesNo, and OK for an OK-only box.
            switch (Buttons)
            {
                case MessageBoxButton.YesNoCancel:
                case MessageBoxButton.OKCancel:
                    SignalCancel();
                    break;
                case MessageBoxButton.YesNo:
                    SignalNo();
                    break;
                case MessageBoxButton.OK:
                    SignalOk();
                    break;
                // Any other button set does nothing, so the box stays open.
                default:
                    break;
            }
        }

        public void SignalYes()
        {
            SetResult(MessageBoxResult.Yes);
        }
        public void SignalNo()
        {
            SetResult(MessageBoxResult.No);
        }
        public void SignalOk()
        {
            SetResult(MessageBoxResult.OK);
        }
        public void SignalCancel()
        {
            SetResult(MessageBoxResult.Cancel);
        }
        #endregion

        protected override bool SetParent(object value)
        {
            if (!(value is IViewAware))
                throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(IViewAware)));

            return base.SetParent(value);
        }

        protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
        {
            base.OnCultureChanged(oldCulture, newCulture);

            NotifyOfPropertyChange(() => Culture);
        }

    }
}
