using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Whether the port carries AES3 streams. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class AES3SupportStateDescriptor : BooleanStateDescriptor
    {
        public static AES3SupportStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "AES3 support";
            }
        }

        public override string Description
        {
            get
            {
                return "Whether the port carries AES3 streams";
            }
        }

        //Prevents the creation of instances
        private AES3SupportStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly AES3SupportStateDescriptor _Instance = new AES3SupportStateDescriptor();
        }
    }
}
