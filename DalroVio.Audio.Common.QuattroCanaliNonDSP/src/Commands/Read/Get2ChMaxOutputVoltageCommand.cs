namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read
{
    /// <summary>
    /// Fixed two-channel variant; its class name gives it a distinct CommandId.
    /// </summary>
    public class Get2ChMaxOutputVoltageCommand : GetMaxOutputVoltageCommand
    {
        public Get2ChMaxOutputVoltageCommand() : base(2)
        {
        }
    }
}
