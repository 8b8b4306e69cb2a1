using System.ComponentModel;

namespace DalroVio.Macroing
{
    public delegate bool MacroActionIsSupportedByCallback(object target);

    /// <summary>
    /// When this returns false, skip set to true skips the action and false fails it.
    /// </summary>
    public delegate bool MacroActionCanExecuteCallback(MacroActionArgs actionArgs, out bool skip);

    /// <summary>
    /// An object of type MacroAction represents an individual action.
    /// </summary>
    /// <seealso cref="Macro"/>
    public abstract class MacroAction
    {
        /// <summary>
        /// A special value that represent no result.
        /// </summary>
        /// <remarks>
        /// This special value can be used when one wants to signal the completion of an action that doesn't have to return any value.
        /// </remarks>
        public static readonly object NoResult = new NamedObject("No result");

        /// <summary>
        /// A special value that represent an undefined result.
        /// </summary>
        /// <remarks>
        /// This special value should be used by MacroActionToken implementations to report the failure or the success of the action.
        /// On failure and success cases the Result property will return this value.
        /// </remarks>
        public static readonly object Undefined = new NamedObject("Undefined");

        /// <summary>
        /// Equals is not overridden, so NoResult and Undefined match only themselves by reference.
        /// ToString gives a readable name.
        /// </summary>
        private class NamedObject
        {
            private readonly string m_Name;
            public NamedObject(string name) => m_Name = name;
            public override string ToString() => m_Name;
        }

        private readonly MacroActionCanExecuteCallback? m_CanExecute;
        private readonly MacroActionIsSupportedByCallback? m_IsSupportedBy;

        public abstract string Name { get; }
        public abstract string Description { get; }

        /// <summary>
        /// Called each time the macro enters this action; a paused token is reused instead.
        /// </summary>
        public abstract MacroActionToken CreateToken(Macro macro);

        /// <summary>
        /// Gets a value that determines if this action can be retried or not.
        /// </summary>
        /// <remarks>
        /// This property returns True by default.
        /// </remarks>
        public virtual bool CanBeRetried => true;
        /// <summary>
        /// Gets the maximum number of retries, the default value is -1. A value of -1 means no limit of retries.
        /// </summary>
        public int MaxRetries { get; private set; }
        /// <summary>
        /// Gets the number of retries.
        /// </summary>
        public int RetriesCount { get; set; }

        /// <summary>
        /// Gets a value representing whether the retry mechanism is handled by the base class.
        /// </summary>
        public bool ManageRetries => MaxRetries != -1;

        /// <summary>
        /// Creates a new MacroAction instance.
        /// </summary>
        /// <param name="isSupportedBy">
        /// Determines whether is supported by the specified target that validates the target before verifying against the core implementation.
        /// </param>
        /// <param name="canExecute">
        /// Determines whether CanExecute by the specified actionArgs that validates the action before verifying against the core implementation.
        /// </param>
        /// <param name="maxRetries">
        /// Maximum number of retries. -1 for infinite.
        /// </param>
        protected MacroAction(MacroActionIsSupportedByCallback? isSupportedBy = null, MacroActionCanExecuteCallback? canExecute = null, int maxRetries = -1)
        {
            // maxRetries of -1 means no limit.
            m_IsSupportedBy = isSupportedBy;
            m_CanExecute = canExecute;
            MaxRetries = maxRetries;
            RetriesCount = 0;
        }

        internal bool _IsSupportedBy(object target)
        {
            // The callback is consulted only when OnIsSupportedBy returns true.
            return OnIsSupportedBy(target) && (m_IsSupportedBy == null || m_IsSupportedBy.Invoke(target));
        }

        protected virtual bool OnIsSupportedBy(object target)
        {
            return true;
        }

        internal bool _CanExecute(MacroActionArgs actionArgs, out bool skip)
        {
            // If OnCanExecute returns false, its skip value stands. Otherwise the callback, when
            // present, decides and sets skip.
            return OnCanExecute(actionArgs, out skip) && (m_CanExecute == null || m_CanExecute.Invoke(actionArgs, out skip));
        }

        /// <summary>
        /// Determines whether the action can be executed successfully.
        /// </summary>
        /// <remarks>
        /// By default this method returns true, no event if the specified results parameter is null. You should override this method and handle an and handle a null results collection value.
        /// </remarks>
        /// <param name="actionArgs">
        /// Information about the action that is executing.
        /// </param>
        /// <param name="skip">
        /// When this method returns false, contains true if this action should be skipped or false if the whole macro execution should be aborted.
        /// </param>
        /// <returns>
        /// True if the action can be executed; otherwise, false and a value specifying whether this method should be skipped in the skip parameter.
        /// </returns>
        protected virtual bool OnCanExecute(MacroActionArgs actionArgs, out bool skip)
        {
            // By default an action is never skipped.
            skip = false;
            return true;
        }
    }
}
