/*
 * Drives a standard message box screen built on the WPF MessageBoxButton, MessageBoxResult and
 * MessageBoxImage types, with the answer set only through the four Signal methods. Each signal
 * checks the result against the shown buttons, records it and requests closing, while CanClose
 * blocks closing until that has happened. A private static factory is exported through MEF under
 * the CreateMessageBox contract.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using Caliburn.Micro;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.MessageBoxes;
using DalroVio.Windows.Extensions;

namespace DalroVio.UI.ViewModels.MessageBox
{
    public class MessageBox : LocalizableScreen, IMessageBox
    {
        private bool m_HasAnswered;
        private string m_Message;        
        private MessageBoxResult m_Result;

        [Export(typeof(CreateMessageBox))]
        private static IMessageBox CreateMessageBox(string message, string title, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Information, MessageBoxResult defaultResult = MessageBoxResult.OK) => new MessageBox(message, title, buttons, image, defaultResult);
        
        public string Message { get => m_Message; set { SetMessage(value); } }
        public MessageBoxImage Image { get; private set; }
        public MessageBoxButton Buttons { get; private set; }
        public new IViewAware Parent { get => (IViewAware)base.GetParent(); set => SetParent(value); }        
        public MessageBoxResult DefaultResult { get; private set; }
        public CultureInfo Culture => this.GetCurrentCulture();

        /// <summary>
        /// DisplayName doubles as the title, and a null title becomes an empty string.
        /// DefaultResult is only stored here and is not read elsewhere in this class.
        /// </summary>
        public MessageBox(string message, string title = null, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Information, MessageBoxResult defaultResult = MessageBoxResult.OK)
        {
            DisplayName = title ?? string.Empty;
            Message = message;
            Buttons = buttons;
            Image = image;
            DefaultResult = defaultResult;
        }
        
        /// <summary>
        /// Without a recorded answer the close is refused immediately and the base screen is never
        /// asked.
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
            if (m_HasAnswered)
                base.CanClose(callback);
            else
                callback(false);
        }

        /// <summary>
        /// Returns whatever SetResult stored. Read before any signal, it gives
        /// MessageBoxResult.None, the enum's zero value, rather than DefaultResult.
        /// </summary>
        public MessageBoxResult GetResult() => m_Result;
        
        private void SetMessage(string value)
        {
            if (!string.Equals(m_Message, value))
            {
                m_Message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        /// <summary>
        /// Validation comes first, so a rejected result changes nothing. m_HasAnswered is set
        /// before TryClose so that CanClose lets this close through.
        /// </summary>
        private void SetResult(MessageBoxResult result)
        {
            if (!Buttons.Supports(result))
                throw new InvalidOperationException($"The result {result} is not supported (available buttons: {Buttons})");

            m_Result = result;
            m_HasAnswered = true;
            TryClose();
        }        

        public void SignalYes() => SetResult(MessageBoxResult.Yes);
        public void SignalNo() => SetResult(MessageBoxResult.No);
        public void SignalOk() => SetResult(MessageBoxResult.OK);
        public void SignalCancel() => SetResult(MessageBoxResult.Cancel);

        /// <summary>
        /// Null fails the IViewAware test and throws, so a parent can be replaced but not cleared
        /// through this property.
        /// </summary>
        protected override bool SetParent(object value)
        {
            if (!(value is IViewAware))
                throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(IViewAware)));

            return base.SetParent(value);
        }

        /// <summary>
        /// Culture is raised after the base handling because its getter reads the current culture
        /// and bindings need a prompt to re-read it.
        /// </summary>
        protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
        {
            base.OnCultureChanged(oldCulture, newCulture);
            NotifyOfPropertyChange(() => Culture);
        }
    }
}
