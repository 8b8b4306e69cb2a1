using System;

namespace DalroVio.MVVM.Windows.MessageBoxes
{
    /// <summary>
    /// The button sets of an advanced message box. DoNotAskMeAgain is a flag that can be added to
    /// any set; the sets themselves are plain values.
    /// </summary>
    [Flags]
    public enum AdvancedMessageBoxButton
    {
        OK = 0,
        OKCancel = 1,
        OKtoAll = 2,
        OkOkToAllCancelCancelToAll = 3,
        YesNo = 4,
        YesNoCancel = 5,
        YesYesToAllNoNoToAll = 6,
        YesYesToAllNoNoToAllCancelCancelToAll = 7,
        DoNotAskMeAgain = 0x100,
        /// <summary>
        /// The name Armonia.UI.Views's shell gives to DoNotAskMeAgain.
        /// </summary>
        DoNotAskThis = DoNotAskMeAgain,
        /// <summary>
        /// OK and a button that disables further messages of the kind (the desync message box).
        /// </summary>
        OkDisable = 8,
        /// <summary>
        /// A Yes button alone.
        /// </summary>
        Yes,

        // The names Armonia.UI.Views's advanced message box view gives to the sets above.
        Ok = OK,
        OkCancel = OKCancel,
        OkOkToAll = OKtoAll,
        OkOkToAllCancel = OkOkToAllCancelCancelToAll,
        YesYesToAll = YesYesToAllNoNoToAll,
        YesYesToAllCancelToAll = YesYesToAllNoNoToAllCancelCancelToAll,
        // The name ArmoniaProManager's bootstrapper gives to the yes/no set.
        Yes_No = YesNo
    }
}
