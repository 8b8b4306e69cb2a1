namespace GarroTo.Communication.Interface
{
    public interface ICommand
    {
        /// <summary>
        /// Gets the command.
        /// </summary>
        /// <value>The command.</value>
        string Command { get; }

        /// <summary>
        /// Fills the parameter from received bytes; commands without a parameter throw.
        /// </summary>
        void LoadParam(byte[] data);

        /// <summary>
        /// Serialize the command
        /// </summary>
        /// <returns>The serialized command</returns>
        byte[] Serialize();
    }
}
