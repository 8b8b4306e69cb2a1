namespace IPALProtocol.Commands
{

    /// <summary>
    /// Base command to get a value (param) from DSP.
    /// </summary>
    public abstract class GetDSPParamCommand : DSPParamCommand
    {
        protected GetDSPParamCommand(byte protocolType) : base (protocolType)
        {
        }

        protected override string GetConcreteCommandId() 
        {
            // GETPARAM separates read ids from other DSP parameter commands.
            return "|" + "GETPARAM" + "|" + GetConcreteGetCommandId();
        }

        /// <summary>
        /// Composes partial command Id concatenating specific parameters.
        /// </summary>
        protected virtual string GetConcreteGetCommandId() 
        { 
            // The code is written as two uppercase hex digits. For example, code 10 becomes "0A".
            return ProtocolType.ToString("X2"); 
        }
    }
}
