using System.Collections.Generic;
using System.Windows;

namespace DalroVio.MVVM.Windows
{
    /// <summary>
    /// Creates a new instance of an <see cref="MessageBoxes.IMessageBox"/> that can display a message box.
    /// </summary>
    /// <param name="message">The message of the message box.</param>
    /// <param name="title">The title of the message box.</param>
    /// <param name="buttons">The buttons that should be displayed inside the message box.</param>
    /// <param name="image">The image of the message box.</param>
    /// <param name="defaultResult">When more than one result is possible the default should be flagged.</param>
    /// <returns>
    /// A new instance of an <see cref="MessageBoxes.IMessageBox"/> with the parameters provided.
    /// </returns>
    public delegate MessageBoxes.IMessageBox CreateMessageBox(string message, string title = null,
        MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Information,
        MessageBoxResult defaultResult = MessageBoxResult.OK);

    /// <summary>
    /// Creates a new instance of an <see cref="DalroVio.MVVM.PromptBox.IPromptBox"/> that can display a message box.
    /// </summary>
    /// <param name="message">The message of the message box.</param>
    /// <param name="title">The title of the message box.</param>
    /// <param name="options">Provides options for tailoring the appearance and default result of the prompt.</param>
    /// <returns>
    /// A new instance of an <see cref="DalroVio.MVVM.PromptBox.IPromptBox"/> with the parameters provided.
    /// </returns>
    public delegate DalroVio.MVVM.PromptBox.IPromptBox CreatePromptBox(string message, string title = null,
        DalroVio.MVVM.PromptBox.PromptBoxOptions options = null);

    /// <summary>
    /// Creates a new instance of an <see cref="DalroVio.MVVM.CardedMessageBox.ICardedMessageBox"/> that can display a message box.
    /// </summary>
    /// <param name="title">The title of the message box.</param>
    /// <param name="message">The message of the message box.</param>
    /// <param name="subMessage">The sub message of the message box.</param>
    /// <param name="cards">The selectable cards of the message box.</param>
    /// <param name="confirmButton">The confirm button text of the message box.</param>
    /// <param name="confirmedResult">The result when confirm button pressed.</param>
    /// <param name="cancelButton">The cancel button text of the message box.</param>
    /// <returns>
    /// A new instance of an <see cref="DalroVio.MVVM.CardedMessageBox.ICardedMessageBox"/> with the parameters provided.
    /// </returns>
    public delegate DalroVio.MVVM.CardedMessageBox.ICardedMessageBox CreateCardedMessageBox(string title = null,
        string message = null, string subMessage = null, List<CardedMessageBox.CardedMessageBoxCard> cards = null,
        string confirmButton = null, string confirmedResult = null,
        string cancelButton = null);

    /// <summary>
    /// Creates a new instance of an <see cref="DalroVio.MVVM.ImageMessageBox.IImageMessageBox"/> that can display a message box.
    /// </summary>
    /// <param name="message">The main message of the message box.</param>
    /// <param name="title">The title of the message box.</param>
    /// <param name="subMessage">The sub message of the message box.</param>
    /// <param name="imageBrush">The image to use for the message box.</param>
    /// <param name="confirmButton">The confirm button text of the message box.</param>
    /// <param name="cancelButton">The cancel button text of the message box.</param>
    /// <returns>
    /// A new instance of an <see cref="DalroVio.MVVM.ImageMessageBox.IImageMessageBox"/> with the parameters provided.
    /// </returns>
    public delegate DalroVio.MVVM.ImageMessageBox.IImageMessageBox CreateImageMessageBox(string message, string title = null,
        string subMessage = null, System.Windows.Media.Brush imageBrush = null, string confirmButton = null,
        string cancelButton = null);

    /// <summary>
    /// Creates a new instance of an <see cref="MessageBoxes.IAdvancedMessageBox"/> that can display a message box.
    /// </summary>
    /// <param name="message">The message of the message box.</param>
    /// <param name="title">The title of the message box.</param>
    /// <param name="buttons">The buttons that should be displayed inside the message box.</param>
    /// <param name="image">The image of the message box.</param>
    /// <param name="defaultResult">When more than one result is possible the default should be flagged.</param>
    /// <returns>
    /// A new instance of an <see cref="MessageBoxes.IAdvancedMessageBox"/> with the parameters provided.
    /// </returns>
    public delegate MessageBoxes.IAdvancedMessageBox CreateAdvancedMessageBox(string message, string title = null,
        MessageBoxes.AdvancedMessageBoxButton buttons = MessageBoxes.AdvancedMessageBoxButton.OK,
        MessageBoxImage image = MessageBoxImage.Information,
        MessageBoxes.AdvancedMessageBoxResult defaultResult = MessageBoxes.AdvancedMessageBoxResult.OK);

    /// <summary>
    /// A delegate to mirror the standard <see cref="MessageBox.Show(string)"/> method.
    /// </summary>
    public delegate MessageBoxResult ShowMessageBox(string message, string title = null,
        MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Information,
        MessageBoxResult defaultResult = MessageBoxResult.OK);

    /// <summary>
    /// A delegate to mirror the <see cref="MessageBoxes.AdvancedMessageBox.Show"/> method.
    /// </summary>
    public delegate MessageBoxes.AdvancedMessageBoxResult ShowAdvancedMessageBox(string message, string title = null,
        MessageBoxes.AdvancedMessageBoxButton buttons = MessageBoxes.AdvancedMessageBoxButton.OK,
        MessageBoxImage image = MessageBoxImage.Information,
        MessageBoxes.AdvancedMessageBoxResult defaultResult = MessageBoxes.AdvancedMessageBoxResult.OK);
}
