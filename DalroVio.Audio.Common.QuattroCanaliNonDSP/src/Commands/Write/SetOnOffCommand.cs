namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write
{
    /// <summary>
    /// Turns the device on (true) or puts it in standby (false).
    /// </summary>
    public class SetOnOffCommand : BaseCommand
    {
        readonly bool m_onOff;

        public bool OnOff => m_onOff;

        public SetOnOffCommand(bool onOff)
        {
            m_onOff = onOff;
        }
    }
}
