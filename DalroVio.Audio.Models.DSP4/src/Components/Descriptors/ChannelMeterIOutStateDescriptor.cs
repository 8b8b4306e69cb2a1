/*
 * Describes a channel's output current, read from the device, as a current-type state, shared as
 * one instance named "Output current".
 */
namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    public sealed class ChannelMeterIOutStateDescriptor : Audio.Components.Descriptors.CurrentStateDescriptor
    {
        public static ChannelMeterIOutStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Output current";
            }
        }

        public override string Description
        {
            get
            {
                return "Channel output current, as read from the device";
            }
        }

        /// <summary>
        /// The empty static constructor stops the runtime from initializing _Instance early, so the
        /// descriptor is built on the first read of Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly ChannelMeterIOutStateDescriptor _Instance = new ChannelMeterIOutStateDescriptor();
        }

        private ChannelMeterIOutStateDescriptor() : base()
        {
        }
    }
}
