/*
 * Rejects labels containing an equals sign, at-sign, period, tab or carriage return, trimming
 * pasted clipboard text first so the label stays within 31 characters.
 */
using System.Text.RegularExpressions;
using System.Windows;
using DalroVio.Controls.Interfaces;

namespace Armonia.Common.Validators
{
	public class DanteTxChannelLabelValidator : ITextInputValidator
	{
		private static DanteTxChannelLabelValidator m_instance;
		public static DanteTxChannelLabelValidator Instance { get { return m_instance ?? (m_instance = new DanteTxChannelLabelValidator()); } }

		public bool ValidateTextInput(string composedText)
		{
			// This only bans characters, so an empty string passes.
			return !Regex.IsMatch(composedText, @"[=@\.\t\r]");
		}

		public bool ValidatePastedText(string textAlreadyTyped)
		{
			string clipboardText = Clipboard.GetText();
			if (clipboardText.Length + textAlreadyTyped.Length > 31)
			{
				clipboardText = clipboardText.Substring(0, 31 - textAlreadyTyped.Length);
			}

			// Only the pasted part is checked, since text already typed passed this check as it
			// was entered.
			return ValidateTextInput(clipboardText);
		}
	}
}
