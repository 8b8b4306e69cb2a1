using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Flexa.Enums;

namespace DalroVio.Audio.Common.Flexa.Commands.PBusCommands
{
    /// <summary>
    /// Writes the auto setup parameters of a channel (zero-based) and starts the auto setup on it.
    /// </summary>
    public class StartAutoSetupCommand : BaseCommand
    {
        public int Channel { get; set; }
        public AutoSetupMode Voltage { get; set; }
        public double Sensitivity { get; set; }
        public AutoSetupParameterFlag Flags { get; set; }

        public StartAutoSetupCommand(int channel, AutoSetupMode voltage, double sensitivity, AutoSetupParameterFlag flags) : base()
        {
            Channel = channel;
            Voltage = voltage;
            Sensitivity = sensitivity;
            Flags = flags;
        }
    }
}
