using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Descriptors
{
    /// <summary>
    /// Describes the channel attenuation (gain pot) level.
    /// </summary>
    public sealed class ChannelAttenuationStateDescriptor : NumericalStateDescriptor
    {
        private ChannelAttenuationStateDescriptor() { }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ChannelAttenuationStateDescriptor Instance { get { return Instancer._Instance; } }

        private static class Instancer { internal static readonly ChannelAttenuationStateDescriptor _Instance = new ChannelAttenuationStateDescriptor(); }

        /// <inherited />
        public override string Name
        {
            get { return "Attenuation"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The channel attenuation level"; }
        }
    }
}
