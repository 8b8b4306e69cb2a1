/*
 * View model for a dialog that shows a message with a chosen button set and icon, and records
 * which answer was given. Each Signal method goes through SetResult, which checks the answer
 * against Buttons, stores it, marks the box answered and asks to close. CanClose refuses every
 * close before that. ButtonCancel, also run by EscOnClick, picks the backing-out answer for the
 * button set, and GetResult adds the do-not-ask flag to the stored answer.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using DalroVio.Globalization;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.MessageBoxes;
using DalroVio.Windows.Input;

namespace Armonia.UI.ViewModels.MessageBox
{
// ReSharper disable once ClassNeverInstantiated.Global
	public class AdvancedMessageBox : LocalizableScreen, IAdvancedMessageBox
	{
		private bool m_HasAnswered;
		private string m_Message;
		private bool m_DoNotAskMeAgain;
		private AdvancedMessageBoxResult m_Result;

		/// <summary>
		/// Exported through MEF under the CreateAdvancedMessageBox contract so importers get a
		/// factory; the defaults give an OK box with an information icon.
		/// </summary>
		[Export(typeof(CreateAdvancedMessageBox))]
		private static IAdvancedMessageBox CreateAdvancedMessageBox(string message,
			string title,
			AdvancedMessageBoxButton buttons = AdvancedMessageBoxButton.OK,
			MessageBoxImage image = MessageBoxImage.Information,
			AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.OK)
		{
			return new AdvancedMessageBox(message, title, buttons, image, defaultResult);
		}

		public string Message
		{
			get => m_Message;
			set => SetMessage(value);
		}

		public bool DoNotAskMeAgain
		{
			get => m_DoNotAskMeAgain;
			set => SetDoNotAskMeAgain(value);
		}

		public MessageBoxImage Image { get; private set; }

		public AdvancedMessageBoxButton Buttons { get; private set; }

		/// <summary>
		/// Hides the base Parent; the setter runs the overridden SetParent, which throws for
		/// anything that is not IViewAware.
		/// </summary>
		public new IViewAware Parent
		{
			get => (IViewAware) GetParent();
			set => SetParent(value);
		}

		public AdvancedMessageBoxResult DefaultResult { get; private set; }

		public CultureInfo Culture => this.GetCurrentCulture();

		public AdvancedMessageBox(string message,
			string title = null,
			AdvancedMessageBoxButton buttons = AdvancedMessageBoxButton.OK,
			MessageBoxImage image = MessageBoxImage.Information,
			AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.OK)
		{
			DisplayName = title ?? string.Empty;

			Message = message;
			Buttons = buttons;
			Image = image;
			DefaultResult = defaultResult;
		}

		/// <summary>
		/// Combines the stored answer with the flag by bitwise OR: answering No with the box ticked
		/// returns No | DoNotAskMeAgain. Before any answer the stored part is the enum's default
		/// value.
		/// </summary>
		public AdvancedMessageBoxResult GetResult()
		{
			return m_Result | (m_DoNotAskMeAgain ? AdvancedMessageBoxResult.DoNotAskMeAgain : default);
		}

		public override void CanClose(Action<bool> callback)
		{
			// Until SetResult has marked an answer, every close request gets false, so the window
			// cannot be dismissed unanswered; afterwards the base class decides.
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

		private void SetResult(AdvancedMessageBoxResult result)
		{
			// Throws before any state changes, so m_HasAnswered stays false and the box stays
			// open.
			if (!Buttons.Supports(result))
				throw new InvalidOperationException($"The result {result} is not supported (available buttons: {Buttons})");

			// Both fields must be set before TryClose so that the CanClose check lets the close
			// through.
			m_Result = result;
			m_HasAnswered = true;
			// ReSharper disable once ExceptionNotDocumentedOptional
			TryClose();
		}

		public void SignalYes()
		{
			SetResult(AdvancedMessageBoxResult.Yes);
		}

		public void SignalNo()
		{
			SetResult(AdvancedMessageBoxResult.No);
		}

		public void SignalOk()
		{
			SetResult(AdvancedMessageBoxResult.OK);
		}

		public void SignalCancel()
		{
			SetResult(AdvancedMessageBoxResult.Cancel);
		}

		public ICommand EscOnClick => new DelegateCommand(ButtonCancel);

		public void ButtonCancel()
		{
			// Maps each button set to its backing-out answer: Cancel or CancelToAll where offered,
			// No or NoToAll on yes/no sets, OK or OKToAll where that is the only choice. A Buttons
			// value with no case leaves the box open.
			switch (Buttons)
			{
				case AdvancedMessageBoxButton.OK:
					SignalOk();
					break;
				case AdvancedMessageBoxButton.OKCancel:
					SignalCancel();
					break;
				case AdvancedMessageBoxButton.YesNoCancel:
					SignalCancel();
					break;
				case AdvancedMessageBoxButton.YesNo:
					SignalNo();
					break;
				case AdvancedMessageBoxButton.OkOkToAllCancelCancelToAll:
					SignalCancelToAll();
					break;
				case AdvancedMessageBoxButton.OKtoAll:
					SignalOkToAll();
					break;
				case AdvancedMessageBoxButton.YesYesToAllNoNoToAll:
					SignalNoToAll();
					break;
				case AdvancedMessageBoxButton.YesYesToAllNoNoToAllCancelCancelToAll:
					SignalCancelToAll();
					break;
			}
		}

		public void SignalYesToAll()
		{
			SetResult(AdvancedMessageBoxResult.YesToAll);
		}

		public void SignalNoToAll()
		{
			SetResult(AdvancedMessageBoxResult.NoToAll);
		}

		public void SignalOkToAll()
		{
			SetResult(AdvancedMessageBoxResult.OKToAll);
		}

		public void SignalCancelToAll()
		{
			SetResult(AdvancedMessageBoxResult.CancelToAll);
		}

		protected override bool SetParent(object value)
		{
			// A null value also fails this test and throws.
			if (!(value is IViewAware))
				throw new InvalidOperationException(
					$"The parent of a {GetType()} can only be a {typeof(IViewAware)}");

			return base.SetParent(value);
		}

		protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
		{
			// Announces Culture so bindings re-read it after the switch.
			base.OnCultureChanged(oldCulture, newCulture);
// ReSharper disable once ExplicitCallerInfoArgument
			NotifyOfPropertyChange(() => Culture);
		}
	}
}
