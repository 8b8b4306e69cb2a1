/*
 * Code-behind for a message box that uses the standard WPF button sets. Once it loads, it moves
 * focus to OK or Yes according to the view model's Buttons.
 */
using System.Windows;

namespace Armonia.UI.Views.MessageBox
{
    public partial class MessageBox
    {
        public MessageBox()
        {
            InitializeComponent();

            Loaded += MessageBox_Loaded;
        }

        private void MessageBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is ViewModels.MessageBox.MessageBox dataContext))
                return;

            // YesNoCancel focuses Yes rather than Cancel. A DataContext of another type returns
            // early above and leaves focus unset.
            switch (dataContext.Buttons)
            {
                case MessageBoxButton.OK:
                case MessageBoxButton.OKCancel:
                    SignalOk.Focus();
                    break;
                case MessageBoxButton.YesNo:
                case MessageBoxButton.YesNoCancel:
                    SignalYes.Focus();
                    break;
            }
        }
    }
}
