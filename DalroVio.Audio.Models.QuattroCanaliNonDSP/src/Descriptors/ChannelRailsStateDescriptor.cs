using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Descriptors
{
    /// <summary>
    /// Describes the rails voltage of a channel pair.
    /// </summary>
    public sealed class ChannelRailsStateDescriptor : NumericalStateDescriptor
    {
        private ChannelRailsStateDescriptor() { }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ChannelRailsStateDescriptor Instance { get { return Instancer._Instance; } }

        private static class Instancer { internal static readonly ChannelRailsStateDescriptor _Instance = new ChannelRailsStateDescriptor(); }

        /// <inherited />
        public override string Name
        {
            get { return "Rails voltage"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The rails voltage feeding the channel pair"; }
        }
    }
}
