using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Caliburn.Micro;
using DalroVio.MVVM.CardedMessageBox;
using DalroVio.MVVM.ImageMessageBox;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.MVVM.Windows.CardedMessageBox;
using DalroVio.MVVM.Windows.MessageBoxes;

namespace DalroVio.MVVM.Windows.Interfaces
{
    /// <summary>
    /// A window manager that also shows the application's message boxes, prompts, path dialogs,
    /// exception boxes and window sequences.
    /// </summary>
    public interface IWindowManagerEx : IWindowManager
    {
        /// <summary>
        /// Shows a window for the view model and calls back with it once the window is closed.
        /// </summary>
        void ShowWindowFromViewModel<T>(T viewModel, Action<T> callback = null, object context = null, bool showAsDialog = true);

        /// <summary>
        /// As above, the window being owned by the window of the root view model.
        /// </summary>
        void ShowWindowFromViewModel<T>(object rootViewModel, T viewModel, Action<T> callback = null, object context = null, bool showAsDialog = true);

        void ShowViewFromViewModel(object rootViewModel, object viewModel, Action<object> callback = null, object context = null, bool showAsDialog = true);

        /// <summary>
        /// Shows the view models one window after the other: each next window opens when the
        /// previous one closes.
        /// </summary>
        void ShowWindowSequence(object[] viewModels, bool areDialogs = false, object context = null);

        void ShowMessageBox(object rootViewModel, string message, string title, MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult, Action<IMessageBox> callback, object context = null);

        MessageBoxResult ShowMessageBox(object rootViewModel, string message, string title = null, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Information, MessageBoxResult defaultResult = MessageBoxResult.OK, object context = null);

        void ShowMessageBox(object rootViewModel, IMessageBox viewModel, Action<IMessageBox> callback = null, object context = null);

        void ShowAdvancedMessageBox(object rootViewModel, IAdvancedMessageBox viewModel, Action<IAdvancedMessageBox> callback, object context);

        void ShowAdvancedMessageBox(object rootViewModel, string message, string title, AdvancedMessageBoxButton buttons, MessageBoxImage image, AdvancedMessageBoxResult defaultResult, Action<IAdvancedMessageBox> callback, object context);

        AdvancedMessageBoxResult ShowAdvancedMessageBox(object rootViewModel, string message, string title, AdvancedMessageBoxButton buttons, MessageBoxImage image, AdvancedMessageBoxResult defaultResult, object context);

        CardedMessageBoxResult ShowCardedMessageBox(string title = null, string message = null, string subMessage = null, List<CardedMessageBoxCard> cards = null, string confirmButton = null, string confirmedResult = null, string cancelButton = null);

        ImageMessageBoxResult ShowImageMessageBox(string message, string title = null, string subMessage = null, Brush imageBrush = null, string confirmButton = null, string cancelButton = null);

        CardedMessageBoxResult ShowGifMessageBox(string gifSource, string title = null, string message = null, string confirmButton = null, string confirmedResult = null, string cancelButton = null, double gifWidth = double.NaN, double gifHeight = double.NaN, bool showXButton = true);

        void ShowExceptionBox(Exception ex, string title = null, string message = null);

        /// <summary>
        /// Shows the prompt and returns the validated input.
        /// </summary>
        string ShowPromptBox(string message, string title = null, PromptBox.PromptBoxOptions options = null);

        /// <summary>
        /// Shows the entity source finder in <paramref name="mode"/>, starting from <paramref name="selectedName"/>
        /// under <paramref name="selectedParentName"/> and leaving out <paramref name="excludedItems"/>; returns the
        /// name picked (null or empty when nothing was).
        /// </summary>
        string ShowEntitySourceFinder(EntitySourceFinderMode mode, string selectedName, IEnumerable<string> excludedItems, string selectedParentName);

        SelectedPathDialogResult ShowSelectPathDialog(object rootViewModel, SelectPathDialogOptions options, object context = null);
    }
}
