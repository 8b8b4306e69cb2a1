namespace DalroVio.Audio.Common.Flexa.Commands.PBusCommands
{
    /// <summary>
    /// Reads the sensitivity and nominal gain the auto setup worked out for one way (zero-based).
    /// </summary>
    public class ReadAutosetupGainSensCommand : BaseCommand
    {
        public int WayIndex { get; set; }

        public ReadAutosetupGainSensCommand(int wayIndex) : base()
        {
            WayIndex = wayIndex;
        }
    }
}
