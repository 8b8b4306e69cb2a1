namespace DalroVio.Audio.Common.Flexa.Commands
{
    /// <summary>
    /// Sent as the closing step of LoginConditionedCommand.
    /// </summary>
    public class LogoutCommand : BaseCommand
    {
        public LogoutCommand() : base()
        {
            m_SetBusyState = true; //Forcing busy state, since normal flow does not allow a command to read other commands responses (known limitation).
        }
    }
}
