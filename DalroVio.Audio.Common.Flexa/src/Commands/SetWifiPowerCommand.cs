namespace DalroVio.Audio.Common.Flexa.Commands
{
    /// <summary>
    /// Switches the Wi-Fi interface of the device on or off.
    /// </summary>
    public class SetWifiPowerCommand : BaseCommand
    {
        public bool TurnWifiOn { get; set; }

        public SetWifiPowerCommand(bool turnWifiOn) : base()
        {
            TurnWifiOn = turnWifiOn;
        }
    }
}
