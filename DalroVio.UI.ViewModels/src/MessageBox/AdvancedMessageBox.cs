/*
 * Drives a message box screen whose answer comes from one of the Signal methods, each of which
 * records a result and asks the screen to close. CanClose vetoes any close until an answer has
 * been recorded, so dismissing the box any other way is refused. GetResult merges the chosen
 * button with a do-not-ask-again flag taken from a bindable property. A private factory is
 * exported through MEF so other code can create boxes through the CreateAdvancedMessageBox
 * delegate contract.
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

namespace DalroVio.UI.ViewModels.MessageBox
{
    public class AdvancedMessageBox : LocalizableScreen, IAdvancedMessageBox
    {
        private bool m_HasAnswered;
        private string m_Message;        
        private bool m_DoNotAskMeAgain;
        private AdvancedMessageBoxResult m_Result;

        [Export(typeof(CreateAdvancedMessageBox))]
        private static IAdvancedMessageBox CreateAdvancedMessageBox(string message, string title, AdvancedMessageBoxButton buttons = AdvancedMessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Information, AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.OK) => new AdvancedMessageBox(message, title, buttons, image, defaultResult);
        
        public string Message { get => m_Message; set { SetMessage(value); } }
        public bool DoNotAskMeAgain { get => m_DoNotAskMeAgain; set { SetDoNotAskMeAgain(value); } }
        public MessageBoxImage Image { get; private set; }
        public AdvancedMessageBoxButton Buttons { get; private set; }        
        public new IViewAware Parent { get => (IViewAware)base.GetParent(); set => SetParent(value); }        
        public AdvancedMessageBoxResult DefaultResult { get; private set; }
        public CultureInfo Culture => this.GetCurrentCulture();

        public AdvancedMessageBox(string message, string title = null, AdvancedMessageBoxButton buttons = AdvancedMessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Information, AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.OK)
        {
            DisplayName = title ?? string.Empty;
            Message = message;
            Buttons = buttons;
            Image = image;
            DefaultResult = defaultResult;
        }

        /// <summary>
        /// The flag is OR-ed onto the button result: Yes with DoNotAskMeAgain ticked yields Yes |
        /// DoNotAskMeAgain, and with it unticked just Yes. Before any answer m_Result holds the
        /// enum's zero default, and DefaultResult is not applied here.
        /// </summary>
        public AdvancedMessageBoxResult GetResult() => m_Result | (m_DoNotAskMeAgain ? AdvancedMessageBoxResult.DoNotAskMeAgain : AdvancedMessageBoxResult.None);

        /// <summary>
        /// While unanswered the callback gets false at once, so the base screen logic is consulted
        /// only after SetResult has run.
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
            if (m_HasAnswered)
                base.CanClose(callback);
            else
                callback(false);
        }        
        
        private void SetMessage(string value)
        {
            if (!string.Equals(m_Message, value))
            {
                m_Message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        private void SetDoNotAskMeAgain(bool value)
        {
            if (!Equals(m_DoNotAskMeAgain, value))
            {
                m_DoNotAskMeAgain = value;
                NotifyOfPropertyChange(() => DoNotAskMeAgain);
            }
        }

        /// <summary>
        /// The Supports check runs before any state changes, so an unsupported result throws and
        /// leaves the box unanswered and open. m_HasAnswered must be set before TryClose, otherwise
        /// CanClose would veto the close that this call requests.
        /// </summary>
        private void SetResult(AdvancedMessageBoxResult result)
        {
            if (!Buttons.Supports(result))
                throw new InvalidOperationException($"The result {result} is not supported (available buttons: {Buttons})");

            m_Result = result;
            m_HasAnswered = true;
            TryClose();
        }        

        public void SignalYes() => SetResult(AdvancedMessageBoxResult.Yes);
        public void SignalNo() => SetResult(AdvancedMessageBoxResult.No);
        public void SignalOk() => SetResult(AdvancedMessageBoxResult.OK);
        public void SignalCancel() => SetResult(AdvancedMessageBoxResult.Cancel);
        public void SignalYesToAll() => SetResult(AdvancedMessageBoxResult.YesToAll);
        public void SignalNoToAll() => SetResult(AdvancedMessageBoxResult.NoToAll);
        public void SignalOkToAll() => SetResult(AdvancedMessageBoxResult.OKToAll);
        public void SignalCancelToAll() => SetResult(AdvancedMessageBoxResult.CancelToAll);

        /// <summary>
        /// Null is rejected as well because it fails the IViewAware type test, so a parent can be
        /// replaced through this property but never cleared.
        /// </summary>
        protected override bool SetParent(object value)
        {
            if (!(value is IViewAware))
                throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(IViewAware)));

            return base.SetParent(value);
        }

        /// <summary>
        /// Culture is computed on each read, so it raises its own change notification here to make
        /// bindings fetch the new value.
        /// </summary>
        protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
        {
            base.OnCultureChanged(oldCulture, newCulture);
            NotifyOfPropertyChange(() => Culture);
        }
    }
}
