namespace GarroTo.Interfaces
{
    /// <summary>
    /// A client's requests to the server the background service supervises.
    /// </summary>
    public interface IDraviRex
    {
        /// <summary>
        /// Whether the last status the service published says the server runs.
        /// </summary>
        bool IsServerRunning();

        void RunServer();

        void StopServer();
    }
}
