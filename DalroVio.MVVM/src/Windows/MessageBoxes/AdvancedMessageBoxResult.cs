using System;

namespace DalroVio.MVVM.Windows.MessageBoxes
{
    /// <summary>
    /// Answers of an advanced message box, as flags so an answer can carry DoNotAskMeAgain.
    /// </summary>
    [Flags]
    public enum AdvancedMessageBoxResult
    {
        None = 0,
        OK = 0x1,
        Cancel = 0x2,
        Yes = 0x4,
        No = 0x8,
        OKToAll = 0x10,
        CancelToAll = 0x20,
        YesToAll = 0x40,
        NoToAll = 0x80,
        DoNotAskMeAgain = 0x100,

        // The name Armonia.UI.Views's shell gives to DoNotAskMeAgain.
        DoNotAskThis = DoNotAskMeAgain,
        // The name Armonia's older project-file callbacks give to OK.
        Ok = OK
    }
}
