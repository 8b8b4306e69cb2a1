namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Enumerable singleton descriptor for a channel's locking type (visible, locked or hidden).
    /// </summary>
    public sealed class DSP4ChannelVisibilityStateDescriptor : Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        public static DSP4ChannelVisibilityStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Channel Visibility";
            }
        }

        public override string Description
        {
            get
            {
                return "Locking of the output channel";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4ChannelVisibilityStateDescriptor _Instance = new DSP4ChannelVisibilityStateDescriptor();
        }

        private DSP4ChannelVisibilityStateDescriptor() : base()
        {
        }
    }
}
