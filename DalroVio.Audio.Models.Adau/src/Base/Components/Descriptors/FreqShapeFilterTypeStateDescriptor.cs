namespace DalroVio.Audio.Models.Adau.Base.Components.Descriptors
{
    public sealed class FreqShapeFilterTypeStateDescriptor : DalroVio.Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        public static FreqShapeFilterTypeStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Frequency shaping filter type"; } }

        public override string Description { get { return "The value represents the type of the frequency shaping filter"; } }

        private FreqShapeFilterTypeStateDescriptor() { }

        private static class Instancer { internal static readonly FreqShapeFilterTypeStateDescriptor _Instance = new FreqShapeFilterTypeStateDescriptor(); }
    }
}
