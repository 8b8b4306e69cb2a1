using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The sample rate the custom FIR taps are meant for. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class CustomFIRSampleRateStateDescriptor : EnumerableStateDescriptor
    {
        public static CustomFIRSampleRateStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Custom FIR sample rate";
            }
        }

        public override string Description
        {
            get
            {
                return "The sample rate the custom FIR taps are meant for";
            }
        }

        //Prevents the creation of instances
        private CustomFIRSampleRateStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly CustomFIRSampleRateStateDescriptor _Instance = new CustomFIRSampleRateStateDescriptor();
        }
    }
}
