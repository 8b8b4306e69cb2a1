using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Descriptors
{
    /// <summary>
    /// Describes the maximum output voltage set on the channel.
    /// </summary>
    public sealed class ChannelMeterMaxOutputVoltageDescriptor : NumericalStateDescriptor
    {
        private ChannelMeterMaxOutputVoltageDescriptor() { }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ChannelMeterMaxOutputVoltageDescriptor Instance { get { return Instancer._Instance; } }

        private static class Instancer { internal static readonly ChannelMeterMaxOutputVoltageDescriptor _Instance = new ChannelMeterMaxOutputVoltageDescriptor(); }

        /// <inherited />
        public override string Name
        {
            get { return "Max output voltage"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The maximum output voltage of the channel"; }
        }
    }
}
