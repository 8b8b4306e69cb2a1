namespace DalroVio.Audio.Models.Adau.Base.Components.Descriptors
{
    public sealed class ParametricQLowHighStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static ParametricQLowHighStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Parametric Q (low/high)"; } }

        public override string Description { get { return "The value represents the quality factor of a low or high parametric filter"; } }

        private ParametricQLowHighStateDescriptor() { }

        private static class Instancer { internal static readonly ParametricQLowHighStateDescriptor _Instance = new ParametricQLowHighStateDescriptor(); }
    }
}
