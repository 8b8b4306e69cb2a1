/*
 * Code-behind for the prompt box window: Escape anywhere cancels through the view model, Enter in
 * the password box confirms, and on load the caret is placed after any preset text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Armonia.UI.ViewModels.PromptBox;

namespace Armonia.UI.Views.PromptBox
{
	/// <summary>
	/// Prompt box window.
	/// </summary>
	public partial class PromptBox
	{
		public PromptBox()
		{
			InitializeComponent();

			KeyDown += PromptBox_KeyDown;
			Loaded += PromptBox_Loaded;
		}

		void PromptBox_Loaded(object sender, RoutedEventArgs e)
		{
			Value.CaretIndex = Value.Text.Length;
		}

		private void PromptBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				if (!(DataContext is ViewModels.PromptBox.PromptBox viewModel))
					return;

				viewModel.ButtonCancel();
			}
		}

		private void ValuePassword_OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Enter)
				return;

			if (!(DataContext is ViewModels.PromptBox.PromptBox viewModel))
				return;

			// Enter does not confirm when Result is the empty string or the prompt is multi-line;
			// a null Result is not equal to string.Empty, so it still confirms.
			if (viewModel.Result == string.Empty || viewModel.Options.IsMultiLine)
				return;

			viewModel.SignalOk();
		}
	}
}
