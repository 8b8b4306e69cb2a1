using System.ComponentModel;

namespace DalroVio.Macroing
{
    /// <summary>
    /// The order is relied on: GetCompletionRatio treats every value after Running as finished or
    /// paused.
    /// </summary>
    public enum MacroState : byte
    {
        /// <summary>
        /// The Macro is Idle.
        /// </summary>
        [Description("Idle")]
        Idle,
        /// <summary>
        /// Currently processing actions.
        /// </summary>
        [Description("Running")]
        Running,
        /// <summary>
        /// One or more actions has failed.
        /// </summary>
        [Description("Failed")]
        Failed,
        /// <summary>
        /// All actions succesfully done.
        /// </summary>
        [Description("Succeded")]
        Succeeded,
        /// <summary>
        /// Actions processing resulted in a pause.
        /// </summary>
        [Description("Paused")]
        Paused,
        /// <summary>
        /// Another name of Running, used by the preset manager (056).
        /// </summary>
        Executing = Running
    }
}
