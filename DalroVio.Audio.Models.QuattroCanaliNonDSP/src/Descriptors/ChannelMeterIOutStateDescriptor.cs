using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Descriptors
{
    /// <summary>
    /// Describes the channel output current meter.
    /// </summary>
    public sealed class ChannelMeterIOutStateDescriptor : NumericalStateDescriptor
    {
        private ChannelMeterIOutStateDescriptor() { }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ChannelMeterIOutStateDescriptor Instance { get { return Instancer._Instance; } }

        private static class Instancer { internal static readonly ChannelMeterIOutStateDescriptor _Instance = new ChannelMeterIOutStateDescriptor(); }

        /// <inherited />
        public override string Name
        {
            get { return "Output current"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The channel output current, as read by the amplifier"; }
        }
    }
}
