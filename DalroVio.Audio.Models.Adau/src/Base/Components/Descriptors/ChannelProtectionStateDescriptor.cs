namespace DalroVio.Audio.Models.Adau.Base.Components.Descriptors
{
    public sealed class ChannelProtectionStateDescriptor : DalroVio.Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        public static ChannelProtectionStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Channel protection"; } }

        public override string Description { get { return "The value represents the protection bits the channel reports"; } }

        private ChannelProtectionStateDescriptor() { }

        private static class Instancer { internal static readonly ChannelProtectionStateDescriptor _Instance = new ChannelProtectionStateDescriptor(); }
    }
}
