namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class DampingFactorStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static DampingFactorStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Damping factor"; } }

        public override string Description { get { return "The value represents the damping factor of the channel"; } }

        private DampingFactorStateDescriptor() { }

        private static class Instancer { internal static readonly DampingFactorStateDescriptor _Instance = new DampingFactorStateDescriptor(); }
    }
}
