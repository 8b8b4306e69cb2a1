/*
 * Checks text-box input for names: ASCII letters, digits and hyphens only, with pasted text cut to
 * a 31-character total and no hyphen at either end.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using DalroVio.Controls.Interfaces;

namespace Armonia.Common.Validators
{
	public class DanteNameValidator : ITextInputValidator
	{
		private static DanteNameValidator m_instance;
		public static DanteNameValidator Instance { get { return m_instance ?? (m_instance = new DanteNameValidator()); } }

		public bool ValidateTextInput(string composedText)
		{
			return Regex.IsMatch(composedText, @"^[a-zA-Z0-9\-]+$");
		}

		public bool ValidatePastedText(string textAlreadyTyped, int insertIndex)
		{
			string clipboardText = Clipboard.GetText();
			if (clipboardText.Length + textAlreadyTyped.Length > 31)
			{
				// With 28 characters typed and 10 pasted, only the first 3 pasted characters are
				// kept.
				clipboardText = clipboardText.Substring(0, 31 - textAlreadyTyped.Length);
			}

			string composedText = textAlreadyTyped.Insert(insertIndex, clipboardText);
			// Edge hyphens are checked on the combined text, but the character pattern only on the
			// pasted part.
			return (!composedText.StartsWith("-") && !composedText.EndsWith("-")) && ValidateTextInput(clipboardText);
		}
	}
}
