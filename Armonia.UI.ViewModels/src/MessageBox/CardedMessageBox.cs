/*
 * View model for a dialog that lists cards to pick from and closes with a CardedMessageBoxResult.
 * Confirming returns the chosen card's result. Cancelling, pressing Escape, or confirming while
 * cards exist but none is selected all close with the cancel form of the result.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Input;
using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;
using DalroVio.MVVM.CardedMessageBox;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.CardedMessageBox;

namespace Armonia.UI.ViewModels.MessageBox
{
	public class CardedMessageBox : LocalizableScreen, ICardedMessageBox
	{
		private readonly string m_confirmedResult;
		private CardedMessageBoxCard m_selectedCard;

		public CardedMessageBoxResult Result { get; private set; }

		public string CancelButtonText { get; }

		public List<CardedMessageBoxCard> Cards { get; }

		public string ConfirmButtonText { get; }

		public string Message { get; }

		public CardedMessageBoxCard SelectedCard
		{
			get => m_selectedCard;
			set
			{
				if (m_selectedCard == value)
					return;
				m_selectedCard = value;
				NotifyOfPropertyChange(() => SelectedCard);
			}
		}

		public string SubMessage { get; }

		public string Title { get; }

		public CardedMessageBox(
			string title,
			string message,
			string subMessage,
			List<CardedMessageBoxCard> cards,
			string confirmButton,
			string confirmedResult,
			string cancelButton)
		{
			Title = title;
			Message = message;
			SubMessage = subMessage;
			// Null cards become an empty list, and missing button texts fall back to the localized
			// Confirm and Cancel strings.
			Cards = cards ?? new List<CardedMessageBoxCard>();
			ConfirmButtonText = confirmButton ?? LocalizationManager.GetResource<string>(AudioCommonTextKeys.Confirm);
			CancelButtonText = cancelButton ?? LocalizationManager.GetResource<string>(AudioCommonTextKeys.Cancel);
			m_confirmedResult = confirmedResult;

			// A single card is preselected so Confirm works without a click.
			if (Cards.Count == 1)
				SelectedCard = Cards[0];
		}

		/// <summary>
		/// MEF export under the CreateCardedMessageBox contract; every argument defaults to null.
		/// </summary>
		[Export(typeof(CreateCardedMessageBox))]
		private static ICardedMessageBox createAutoUpdateMessageBox(
			string title = null,
			string message = null,
			string subMessage = null,
			List<CardedMessageBoxCard> cards = null,
			string confirmButton = null,
			string confirmedResult = null,
			string cancelButton = null)
		{
			return new CardedMessageBox(title, message, subMessage, cards, confirmButton, confirmedResult, cancelButton);
		}

		public void OnKeyDown(KeyEventArgs eventArgs)
		{
			if (eventArgs.Key == Key.Escape)
				SignalClose();
		}

		public void SignalCancel()
		{
			// The first argument is true only on this cancel path; SignalConfirm passes false.
			Result = new CardedMessageBoxResult(true, null);
			TryClose();
		}

		public void SignalClose()
		{
			SignalCancel();
		}

		public void SignalConfirm()
		{
			var selectedCard = SelectedCard;
			// With cards present but none selected, confirming counts as cancelling; with no cards
			// it goes on to confirm.
			if (selectedCard == null && Cards.Count > 0)
			{
				SignalCancel();
				return;
			}

			// Falls back in order: the selected card's Result, then confirmedResult, then
			// "Confirmed". With no cards and no confirmedResult, the result carries "Confirmed".
			Result = new CardedMessageBoxResult(false, selectedCard?.Result ?? m_confirmedResult ?? "Confirmed");
			TryClose();
		}
	}
}
