using System.ComponentModel;

namespace DalroVio.Macroing
{
    /// <summary>
    /// Backed by a byte. Skipped exists only for actions and has no MacroState counterpart.
    /// </summary>
    public enum MacroActionState : byte
    {
        /// <summary>
        /// Queued and waiting for its turn.
        /// </summary>
        [Description("Queued")]
        Queued,
        /// <summary>
        /// Currently active, waiting for the operation to complete.
        /// </summary>
        [Description("Running")]
        Running,
        /// <summary>
        /// The operation has failed.
        /// </summary>
        [Description("Failed")]
        Failed,
        /// <summary>
        /// The operation was sucessful.
        /// </summary>
        [Description("Succeded")]
        Succeeded,
        /// <summary>
        /// The operation has paused, and will be resumed at a later time.
        /// </summary>
        [Description("Paused")]
        Paused,
        /// <summary>
        /// The operation was skipped (because of the specified conditions).
        /// </summary>
        [Description("Skipped")]
        Skipped
    }
}
