/*
 * Describes a channel meter's average power as a numerical state, shared as one instance; its name
 * and description differ only in the space in "Channel Meter".
 */
namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    public sealed class ChannelMeterAveragePowerStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static ChannelMeterAveragePowerStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Channel Meter Average Power";
            }
        }

        public override string Description
        {
            get
            {
                return "ChannelMeter Average Power";
            }
        }

        /// <summary>
        /// The empty static constructor stops the runtime from initializing _Instance early, so the
        /// descriptor is built on the first read of Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly ChannelMeterAveragePowerStateDescriptor _Instance = new ChannelMeterAveragePowerStateDescriptor();
        }

        private ChannelMeterAveragePowerStateDescriptor() : base()
        {
        }
    }
}
