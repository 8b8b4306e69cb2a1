using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Whether the auxiliary voltages of the module are within range. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class VAuxOkStateDescriptor : BooleanStateDescriptor
    {
        public static VAuxOkStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "VAux ok";
            }
        }

        public override string Description
        {
            get
            {
                return "Whether the auxiliary voltages of the module are within range";
            }
        }

        //Prevents the creation of instances
        private VAuxOkStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly VAuxOkStateDescriptor _Instance = new VAuxOkStateDescriptor();
        }
    }
}
