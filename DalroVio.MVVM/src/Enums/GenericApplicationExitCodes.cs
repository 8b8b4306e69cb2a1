using System.ComponentModel;

namespace DalroVio.MVVM.Enums {
    /// <summary>
    /// Defines a shared repository of exit-codes to use for host applications exit handling.
    /// </summary>
    public enum GenericApplicationExitCodes {
        /// <summary>
        /// Exited without error.
        /// </summary>
        [Description("No error")]
        NoError = default,

        /// <summary>
        /// An unhandled exception has occurred on the application.
        /// </summary>
        [Description("Unhandled application exception")]
        UnhandledApplicationException,

        /// <summary>
        /// An unhandled exception has occurred on the application dispatcher.
        /// </summary>
        [Description("Unhandled dispatcher exception")]
        UnhandledDispatcherException,

        /// <summary>
        /// The application cannot start because there's another active (running) instance.
        /// </summary>
        [Description("Duplicated application")]
        DuplicatedApplicationRunning,

        /// <summary>
        /// An unrecoverable exception has occurred during application's initializiation.
        /// </summary>
        [Description("Cannot create application")]
        CannotCreateApplication,

        /// <summary>
        /// An unhandled exception has occurred on an application-bound operation execute logic.
        /// </summary>
        [Description("Unhandled operation execute exception")]
        UnhandledOperationExecuteException,

        /// <summary>
        /// An unhandled exception has occurred on the current app-domain.
        /// </summary>
        [Description("Unhandled app-domain exception")]
        UnhandledAppDomainException,

        /// <summary>
        /// An unhandled exception has occurred during a drag&drop operation.
        /// </summary>
        [Description("Unhandled drag & drop exception")]
        UnhandledDragDropException,
    }
}
