namespace DalroVio.Audio.Models.Adau.Base.Components.Descriptors
{
    public sealed class AveragingCurrentStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static AveragingCurrentStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Averaging current"; } }

        public override string Description { get { return "The value represents the averaged output current of the channel"; } }

        private AveragingCurrentStateDescriptor() { }

        private static class Instancer { internal static readonly AveragingCurrentStateDescriptor _Instance = new AveragingCurrentStateDescriptor(); }
    }
}
