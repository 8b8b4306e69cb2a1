using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The taps of the custom FIR filter. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class CustomFIRTapsStateDescriptor : StateDescriptor
    {
        public static CustomFIRTapsStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Custom FIR taps";
            }
        }

        public override string Description
        {
            get
            {
                return "The taps of the custom FIR filter";
            }
        }

        //Prevents the creation of instances
        private CustomFIRTapsStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly CustomFIRTapsStateDescriptor _Instance = new CustomFIRTapsStateDescriptor();
        }
    }
}
