using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Whether the DSP processing is enabled. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class DSPEnableStateDescriptor : BooleanStateDescriptor
    {
        public static DSPEnableStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "DSP enable";
            }
        }

        public override string Description
        {
            get
            {
                return "Whether the DSP processing is enabled";
            }
        }

        //Prevents the creation of instances
        private DSPEnableStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly DSPEnableStateDescriptor _Instance = new DSPEnableStateDescriptor();
        }
    }
}
