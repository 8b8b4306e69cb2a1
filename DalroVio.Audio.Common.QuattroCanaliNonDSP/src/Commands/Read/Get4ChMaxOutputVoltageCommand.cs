namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read
{
    /// <summary>
    /// Fixed four-channel variant; its class name gives it a distinct CommandId.
    /// </summary>
    public class Get4ChMaxOutputVoltageCommand : GetMaxOutputVoltageCommand
    {
        public Get4ChMaxOutputVoltageCommand() : base(4)
        {
        }
    }
}
