using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The locking of the custom FIR filter. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class CustomFIRLockingStateDescriptor : EnumerableStateDescriptor
    {
        public static CustomFIRLockingStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Custom FIR locking";
            }
        }

        public override string Description
        {
            get
            {
                return "The locking of the custom FIR filter";
            }
        }

        //Prevents the creation of instances
        private CustomFIRLockingStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly CustomFIRLockingStateDescriptor _Instance = new CustomFIRLockingStateDescriptor();
        }
    }
}
