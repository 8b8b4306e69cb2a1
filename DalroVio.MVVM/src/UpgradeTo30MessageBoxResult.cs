/*
 * Message box outcomes as bit flags; Yes is zero, meaning no flag set.
 */
using System;

namespace DalroVio.MVVM
{
    [Flags]
    public enum UpgradeTo30MessageBoxResult
    {
        Yes = 0,
        NotNow = 1,
        MoreInfo = 2,
        Close = 4
    }
}
