namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class DetectedLoadImpedanceStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static DetectedLoadImpedanceStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Detected load impedance"; } }

        public override string Description { get { return "The value represents the load impedance measured on the output"; } }

        private DetectedLoadImpedanceStateDescriptor() { }

        private static class Instancer { internal static readonly DetectedLoadImpedanceStateDescriptor _Instance = new DetectedLoadImpedanceStateDescriptor(); }
    }
}
