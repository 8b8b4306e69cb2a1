namespace DalroVio.Audio.Models.Adau.Base.Components.Descriptors
{
    public sealed class TransformerPresenceStateDescriptor : DalroVio.Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static TransformerPresenceStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Transformer presence"; } }

        public override string Description { get { return "The value identifies an output transformer as fitted"; } }

        private TransformerPresenceStateDescriptor() { }

        private static class Instancer { internal static readonly TransformerPresenceStateDescriptor _Instance = new TransformerPresenceStateDescriptor(); }
    }
}
