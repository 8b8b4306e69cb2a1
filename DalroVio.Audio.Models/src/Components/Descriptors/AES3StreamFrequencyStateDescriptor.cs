using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The sampling frequency of an AES3 stream. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class AES3StreamFrequencyStateDescriptor : NumericalStateDescriptor
    {
        public static AES3StreamFrequencyStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "AES3 stream frequency";
            }
        }

        public override string Description
        {
            get
            {
                return "The sampling frequency of an AES3 stream";
            }
        }

        //Prevents the creation of instances
        private AES3StreamFrequencyStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly AES3StreamFrequencyStateDescriptor _Instance = new AES3StreamFrequencyStateDescriptor();
        }
    }
}
