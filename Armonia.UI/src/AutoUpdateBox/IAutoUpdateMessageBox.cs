using System;
using System.Linq;

namespace Armonia.UI.AutoUpdateBox
{
    /// <summary>
    /// Marked as flags, but Yes, No and SkipThisVersion are the plain values 0, 1 and 2, not
    /// separate bits. Only AskMeNextVersion is its own bit (256), so it can be combined, for
    /// example No | AskMeNextVersion = 257. Test the low values by equality after masking out
    /// AskMeNextVersion, not with HasFlag: HasFlag(Yes) is always true because Yes is 0.
    /// </summary>
    [Flags]
    public enum AutoUpdateMessageBoxResult
    {
        Yes,
        No,
        SkipThisVersion,
        AskMeNextVersion = 1 << 8,
    }

    public interface IAutoUpdateMessageBox
    {
        /// <summary>
        /// Gets the result selected from user
        /// </summary>
        AutoUpdateMessageBoxResult Result { get; }
    }
}
