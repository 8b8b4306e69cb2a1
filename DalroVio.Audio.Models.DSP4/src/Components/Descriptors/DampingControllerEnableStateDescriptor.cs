namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Boolean singleton descriptor for the enable flag of a channel's damping control.
    /// </summary>
    public sealed class DampingControllerEnableStateDescriptor : Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static DampingControllerEnableStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Damping Enable";
            }
        }

        public override string Description
        {
            get
            {
                return "Whether the damping control is on";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DampingControllerEnableStateDescriptor _Instance = new DampingControllerEnableStateDescriptor();
        }

        private DampingControllerEnableStateDescriptor() : base()
        {
        }
    }
}
