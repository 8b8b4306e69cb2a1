namespace DalroVio.MVVM.Enums {
    /// <summary>
    /// Defines the possible values of an application's lifecycle status.
    /// </summary>
    public enum HostApplicationState : int {
        /// <summary>
        /// The application is starting up.
        /// </summary>
        Startup = 0,

        /// <summary>
        /// The application is up and running.
        /// </summary>
        Running = 1,

        /// <summary>
        /// The application is exiting gracefully, resources are being disposed of and shutdown method executes.
        /// </summary>
        GracefulExit = 2,

        /// <summary>
        /// The application is immediately exiting, no resource disposal, shutdown process or any other logic will execute.
        /// </summary>
        ForcefulExit = 3,

        /// <summary>
        /// The host is being created; its start has not run yet.
        /// </summary>
        Initializing,
    }
}
