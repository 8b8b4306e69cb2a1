using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Windows.Dialogs.Compatibility
{
    /// <summary>
    /// A task dialog drawn by WPF itself (the emulated form): a caption, an optional bold main
    /// instruction, a message and one command button a choice.
    /// </summary>
    public static class TaskDialog
    {
        /// <summary>
        /// Asks for the WPF-drawn dialog rather than the system one. The dialogs of this class are
        /// always the WPF-drawn ones, so callers setting it get what they ask for.
        /// </summary>
        public static bool ForceEmulationMode { get; set; }

        /// <summary>
        /// Shows a modal dialog with one command button for each '|'-separated label of
        /// <paramref name="commandButtons"/>, plus a Cancel button when <paramref name="showCancel"/>
        /// is true. Returns the index of the button pressed, or -1 when the dialog was cancelled
        /// or closed.
        /// </summary>
        public static int ShowCommandBox(string caption, string title, string message, string commandButtons, bool showCancel)
        {
            var result = -1;
            var window = new Window
            {
                Title = caption,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                MinWidth = 320,
                MaxWidth = 560,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive)
            };

            var panel = new StackPanel { Margin = new Thickness(12) };
            if (!string.IsNullOrEmpty(title))
            {
                panel.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.Bold, FontSize = 14, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) });
            }
            if (!string.IsNullOrEmpty(message))
            {
                panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 12) });
            }

            var labels = string.IsNullOrEmpty(commandButtons) ? Array.Empty<string>() : commandButtons.Split('|');
            for (var i = 0; i < labels.Length; i++)
            {
                var index = i;
                var button = new Button { Content = labels[i], HorizontalContentAlignment = HorizontalAlignment.Left, Padding = new Thickness(8, 4, 8, 4), Margin = new Thickness(0, 0, 0, 4) };
                button.Click += (sender, e) =>
                {
                    result = index;
                    window.DialogResult = true;
                };
                panel.Children.Add(button);
            }

            if (showCancel)
            {
                // IsCancel closes the dialog on Esc too, leaving the result at -1.
                panel.Children.Add(new Button { Content = "Cancel", IsCancel = true, HorizontalAlignment = HorizontalAlignment.Right, MinWidth = 75, Margin = new Thickness(0, 8, 0, 0) });
            }

            window.Content = panel;
            window.ShowDialog();
            return result;
        }
    }
}
