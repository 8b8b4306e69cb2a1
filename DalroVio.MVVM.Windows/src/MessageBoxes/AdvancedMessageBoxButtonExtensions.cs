/*
 * Decides whether a set of message box buttons can produce a given result. DoNotAskMeAgain is
 * tested as a separate flag. It is then stripped, and what remains is compared for exact equality
 * against each button set that offers the requested result.
 */
namespace DalroVio.MVVM.Windows.MessageBoxes
{
    /// <summary>
    /// Extends a <see cref="AdvancedMessageBoxButton"/>
    /// </summary>
    public static class AdvancedMessageBoxButtonExtensions
    {
        /// <summary>
        /// Returns true if the buttons supports the result type else returns false
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool Supports(this AdvancedMessageBoxButton buttons, AdvancedMessageBoxResult result)
        {
            // DoNotAskMeAgain is tested as a bit, so it is supported whenever that flag is set,
            // whatever other buttons come with it.
            if (result == AdvancedMessageBoxResult.DoNotAskMeAgain)
                return (buttons & AdvancedMessageBoxButton.DoNotAskMeAgain) != 0;

            // Clearing the flag lets, for example, OKCancel plus DoNotAskMeAgain equal OKCancel in
            // the exact comparisons below.
            buttons &= (~AdvancedMessageBoxButton.DoNotAskMeAgain);
            if (result == AdvancedMessageBoxResult.OK)
                return buttons == AdvancedMessageBoxButton.OK || buttons == AdvancedMessageBoxButton.OKCancel || buttons == AdvancedMessageBoxButton.OkOkToAllCancelCancelToAll;
            // None is supported in exactly the sets that have a Cancel button.
            if (result == AdvancedMessageBoxResult.Cancel || result == AdvancedMessageBoxResult.None)
                return buttons == AdvancedMessageBoxButton.OKCancel || buttons == AdvancedMessageBoxButton.OkOkToAllCancelCancelToAll ||
                       buttons == AdvancedMessageBoxButton.YesNoCancel || buttons == AdvancedMessageBoxButton.YesYesToAllNoNoToAllCancelCancelToAll;
            if (result == AdvancedMessageBoxResult.Yes || result == AdvancedMessageBoxResult.No)
                return buttons == AdvancedMessageBoxButton.YesNo || buttons == AdvancedMessageBoxButton.YesNoCancel ||
                       buttons == AdvancedMessageBoxButton.YesYesToAllNoNoToAll || buttons == AdvancedMessageBoxButton.YesYesToAllNoNoToAllCancelCancelToAll;
            // OKtoAll on its own is accepted, so that set supports OKToAll even though it is not
            // listed for OK.
            if( result ==  AdvancedMessageBoxResult.OKToAll)
                return buttons == AdvancedMessageBoxButton.OKtoAll || buttons == AdvancedMessageBoxButton.OkOkToAllCancelCancelToAll;
            if (result == AdvancedMessageBoxResult.CancelToAll)
                return buttons == AdvancedMessageBoxButton.OkOkToAllCancelCancelToAll || buttons == AdvancedMessageBoxButton.YesYesToAllNoNoToAllCancelCancelToAll;            
            if (result == AdvancedMessageBoxResult.YesToAll || result == AdvancedMessageBoxResult.NoToAll)
                return (buttons == AdvancedMessageBoxButton.YesYesToAllNoNoToAll || buttons == AdvancedMessageBoxButton.YesYesToAllNoNoToAllCancelCancelToAll);

            // Any result not matched above returns false.
            return false;
        }
    }
}
