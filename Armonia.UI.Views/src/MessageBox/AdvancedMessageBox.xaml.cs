/*
 * Code-behind for a message box window that, once loaded, moves keyboard focus to one button
 * chosen from the button set in its view model. The constructor builds the XAML tree and hooks
 * Loaded. The handler reads DataContext, so the view model must be set before the window finishes
 * loading.
 */
using System.Windows;

namespace Armonia.UI.Views.MessageBox
{
    public partial class AdvancedMessageBox
    {
        public AdvancedMessageBox()
        {
            InitializeComponent();

            // Focus is set on Loaded, when the named buttons are part of a loaded visual tree and
            // can take focus.
            Loaded += AdvancedMessageBox_Loaded;
        }

        private void AdvancedMessageBox_Loaded(object sender, RoutedEventArgs e)
        {
            // A missing DataContext, or one of another type, leaves focus untouched.
            if (!(DataContext is ViewModels.MessageBox.AdvancedMessageBox dataContext))
                return;

            // Sets with a "to all" button focus it rather than Yes or Ok. Set values not listed
            // here get no default focus.
            switch (dataContext.Buttons)
            {
                case DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxButton.Yes:
                case DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxButton.YesNo:
                    SignalYes.Focus();
                    break;
                case DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxButton.Ok:
                case DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxButton.OkCancel:
                    SignalOk.Focus();
                    break;
                case DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxButton.OkOkToAll:
                case DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxButton.OkOkToAllCancel:
                    SignalOkToAll.Focus();
                    break;
                case DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxButton.YesYesToAll:
                case DalroVio.MVVM.Windows.MessageBoxes.AdvancedMessageBoxButton.YesYesToAllCancelToAll:
                    SignalYesToAll.Focus();
                    break;
            }
        }
    }
}
