namespace DalroVio.Audio.Models.Adau.Base.Components.Descriptors
{
    public sealed class MuteLedStateDescriptor : DalroVio.Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static MuteLedStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Mute led"; } }

        public override string Description { get { return "The value identifies the mute led of the channel as lit"; } }

        private MuteLedStateDescriptor() { }

        private static class Instancer { internal static readonly MuteLedStateDescriptor _Instance = new MuteLedStateDescriptor(); }
    }
}
