/*
 * Presents a confirm/cancel prompt with a title, message, sub-message and two button captions, and
 * records the answer given. The Signal methods and the Escape key all go through SetResult, which
 * stores the result, marks the box answered and then asks to close. CanClose refuses every close
 * until that flag is set, so the box closes only through an answer. Callers read the outcome
 * afterwards with GetResult. The parent must be an IViewAware, and culture changes are
 * re-announced through Culture.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;

using Caliburn.Micro;

using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.MessageBoxes;

namespace DalroVio.Audio.Controls.ViewModels;

public class CopyEqStatusMessageBox : LocalizableScreen, IMessageBox, ILocalized
{
    /// <summary>
    /// CanClose reads this flag, and only SetResult sets it, so the box cannot close before an
    /// answer is recorded.
    /// </summary>
    private bool m_HasAnswered;
    private string m_Message;
    private MessageBoxResult m_Result;

    public string Title { get; }

    public string Message { get; set; }

    public string SubMessage { get; }

    public MessageBoxImage Image { get; private set; }


    public MessageBoxButton Buttons { get; private set; }


    public string ConfirmButtonText { get; }

    public string CancelButtonText { get; }

    public bool IsSecondStatusSelected { get; }

    public new IViewAware Parent
    {
        get
        {
            return (IViewAware)base.GetParent();
        }
        set
        {
            SetParent(value);
        }
    }

    public MessageBoxResult DefaultResult { get; private set; }


    public CopyEqStatusMessageBox(string title, string message, string subMessage, string confirmButton, string cancelButton, bool isSecondStatusSelected, MessageBoxResult defaultResult = MessageBoxResult.Cancel)
    {
        Title = title;
        Message = message;
        SubMessage = subMessage;
        // Only null falls back to the localized caption; an empty string is kept as an empty
        // button label.
        ConfirmButtonText = confirmButton ?? LocalizationManager.GetResource<string>(AudioCommonTextKeys.Confirm);
        CancelButtonText = cancelButton ?? LocalizationManager.GetResource<string>(AudioCommonTextKeys.Cancel);
        IsSecondStatusSelected = isSecondStatusSelected;
        DefaultResult = defaultResult;
    }

    /// <summary>
    /// Before any Signal call this returns the enum's zero value (None), not DefaultResult.
    /// </summary>
    public MessageBoxResult GetResult()
    {
        return m_Result;
    }

    public override void CanClose(Action<bool> callback)
    {
        if (m_HasAnswered)
        {
            base.CanClose(callback);
        }
        else
        {
            // Any close attempt made before an answer exists is vetoed here.
            callback(false);
        }
    }

    public CultureInfo Culture
    {
        get
        {
            return ILocalizationAwareExtensions.GetCurrentCulture(this);
        }
    }

    private void SetMessage(string value)
    {
        if (!string.Equals(m_Message, value))
        {
            m_Message = value;
            NotifyOfPropertyChange(() => Message);
        }
    }

    private void SetResult(MessageBoxResult result)
    {
        m_Result = result;
        // This must be set before TryClose, because the close goes through CanClose and would
        // otherwise be refused.
        m_HasAnswered = true;
        TryClose();
    }

    public void SignalYes()
    {
        SetResult(MessageBoxResult.Yes);
    }

    public void SignalNo()
    {
        SetResult(MessageBoxResult.Cancel);
    }

    public void SignalCancel()
    {
        SetResult(MessageBoxResult.Cancel);
    }

    protected override bool SetParent(object value)
    {
        // A null parent also fails this check and throws.
        if (!(value is IViewAware))
        {
            throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(IViewAware)));
        }
        return base.SetParent(value);
    }

    protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
    {
        base.OnCultureChanged(oldCulture, newCulture);
        // Culture is computed rather than stored, so its change has to be raised by hand for
        // bindings to read it again.
        NotifyOfPropertyChange(() => Culture);
    }

    public void OnKeyDown(KeyEventArgs eventArgs)
    {
        // Escape records Cancel through SignalCancel; every other key is ignored.
        if (eventArgs.Key == Key.Escape)
        {
            SignalCancel();
        }
    }
}
