/*
 * Contract for showing dialogs and message boxes relative to a root view model passed as the first
 * argument. Each message box kind comes in two overloads: one takes a ready view model, the other
 * takes message, title, buttons, icon and default result to describe one. Every method accepts an
 * optional callback typed to the matching view model and an untyped context object, both
 * defaulting to null.
 */
using System.Windows;
using Caliburn.Micro;
using DalroVio.MVVM.Windows.MessageBoxes;

namespace DalroVio.MVVM
{
    public interface IContextualDialogManager
    {
        void ShowDialog(
            object rootViewModel,
            object viewModel,
            System.Action<object> callback = null,
            object context = null);

        void ShowMessageBox(
            object rootViewModel,
            IMessageBox viewModel,
            System.Action<IMessageBox> callback = null,
            object context = null);

        /// <summary>
        /// With every default, this describes an OK-only box with the Asterisk icon, OK
        /// preselected, and null message and title.
        /// </summary>
        void ShowMessageBox(
            object rootViewModel,
            string message = null,
            string title = null,
            MessageBoxButton buttons = MessageBoxButton.OK,
            MessageBoxImage image = MessageBoxImage.Asterisk,
            MessageBoxResult defaultResult = MessageBoxResult.OK,
            System.Action<IMessageBox> callback = null,
            object context = null);


        void ShowAdvancedMessageBox(
            object rootViewModel,
            IAdvancedMessageBox viewModel,
            System.Action<IAdvancedMessageBox> callback = null,
            object context = null);

        /// <summary>
        /// Same shape as the plain overload, but buttons and default result use the advanced enums
        /// instead of the WPF ones.
        /// </summary>
        void ShowAdvancedMessageBox(
            object rootViewModel,
            string message = null,
            string title = null,
            AdvancedMessageBoxButton buttons = AdvancedMessageBoxButton.OK,
            MessageBoxImage image = MessageBoxImage.Asterisk,
            AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.OK,
            System.Action<IAdvancedMessageBox> callback = null,
            object context = null);
    }
}
