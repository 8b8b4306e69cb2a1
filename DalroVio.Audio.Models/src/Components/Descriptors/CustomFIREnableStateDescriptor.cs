using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Whether the custom FIR filter is enabled. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class CustomFIREnableStateDescriptor : BooleanStateDescriptor
    {
        public static CustomFIREnableStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Custom FIR enable";
            }
        }

        public override string Description
        {
            get
            {
                return "Whether the custom FIR filter is enabled";
            }
        }

        //Prevents the creation of instances
        private CustomFIREnableStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly CustomFIREnableStateDescriptor _Instance = new CustomFIREnableStateDescriptor();
        }
    }
}
