using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Descriptors
{
    /// <summary>
    /// Describes the channel output voltage meter.
    /// </summary>
    public sealed class ChannelMeterVOutStateDescriptor : NumericalStateDescriptor
    {
        private ChannelMeterVOutStateDescriptor() { }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ChannelMeterVOutStateDescriptor Instance { get { return Instancer._Instance; } }

        private static class Instancer { internal static readonly ChannelMeterVOutStateDescriptor _Instance = new ChannelMeterVOutStateDescriptor(); }

        /// <inherited />
        public override string Name
        {
            get { return "Output voltage"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The channel output voltage, as read by the amplifier"; }
        }
    }
}
