using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Descriptors
{
    /// <summary>
    /// Describes the channel output power meter.
    /// </summary>
    public sealed class ChannelMeterPOutStateDescriptor : NumericalStateDescriptor
    {
        private ChannelMeterPOutStateDescriptor() { }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ChannelMeterPOutStateDescriptor Instance { get { return Instancer._Instance; } }

        private static class Instancer { internal static readonly ChannelMeterPOutStateDescriptor _Instance = new ChannelMeterPOutStateDescriptor(); }

        /// <inherited />
        public override string Name
        {
            get { return "Output power"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The channel output power, as read by the amplifier"; }
        }
    }
}
