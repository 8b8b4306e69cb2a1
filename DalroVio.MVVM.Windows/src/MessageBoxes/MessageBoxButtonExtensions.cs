using System.Windows;

namespace DalroVio.MVVM.Windows.MessageBoxes
{
    /// <summary>
    /// Extends a <see cref="MessageBoxButton"/>
    /// </summary>
    public static class MessageBoxButtonExtensions
    {
        /// <summary>
        /// Returns true if the buttons can give the result, else false
        /// </summary>
        public static bool Supports(this MessageBoxButton buttons, MessageBoxResult result)
        {
            switch (result)
            {
                case MessageBoxResult.OK:
                    return buttons == MessageBoxButton.OK || buttons == MessageBoxButton.OKCancel;
                case MessageBoxResult.Cancel:
                    return buttons == MessageBoxButton.OKCancel || buttons == MessageBoxButton.YesNoCancel;
                case MessageBoxResult.Yes:
                case MessageBoxResult.No:
                    return buttons == MessageBoxButton.YesNo || buttons == MessageBoxButton.YesNoCancel;
                default:
                    return false;
            }
        }
    }
}
