namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Numerical singleton descriptor for the damping factor a channel's damping control sets.
    /// </summary>
    public sealed class DampingControllerDampingFactorStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static DampingControllerDampingFactorStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Damping Factor";
            }
        }

        public override string Description
        {
            get
            {
                return "Damping factor of the channel";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DampingControllerDampingFactorStateDescriptor _Instance = new DampingControllerDampingFactorStateDescriptor();
        }

        private DampingControllerDampingFactorStateDescriptor() : base()
        {
        }
    }
}
