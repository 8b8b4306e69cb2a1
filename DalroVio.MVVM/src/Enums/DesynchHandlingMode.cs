using System.ComponentModel;

namespace DalroVio.MVVM.Enums {
    /// <summary>
    /// Specifies the action to perform when a conflict is detected between a persisted value and
    /// the one in memory.
    /// </summary>
    public enum DesynchHandlingMode {
        /// <summary>
        /// Asks to the user to decide what to do.
        /// </summary>
        [Description("AskUser")]
        AskUser = 0,
        /// <summary>
        /// Automatically overwrite the inline value with that one persisted.
        /// </summary>
        [Description("ForceRead")]
        ForceRead,
        /// <summary>
        /// Automatically overwrite the persisted value with that one inline.
        /// </summary>
        [Description("ForceSend")]
        ForceSend,
        /// <summary>
        /// Keeps every device in step with the project without asking (the operator view's run mode).
        /// </summary>
        [Description("SynchronizeAll")]
        SynchronizeAll,
        /// <summary>
        /// Leaves conflicts as they are (the operator view's edit mode).
        /// </summary>
        [Description("Ignore")]
        Ignore,
        /// <summary>
        /// The deploy that follows overwrites what the devices hold (Armonia's system-mode manager).
        /// </summary>
        [Description("DeployDesynch")]
        DeployDesynch,
        /// <summary>
        /// No handling chosen (set back after a failed deploy).
        /// </summary>
        [Description("Undefined")]
        Undefined,
    }
}
