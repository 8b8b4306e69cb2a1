using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The speed of sound the delays are computed with. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class SoundSpeedStateDescriptor : NumericalStateDescriptor
    {
        public static SoundSpeedStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Sound speed";
            }
        }

        public override string Description
        {
            get
            {
                return "The speed of sound the delays are computed with";
            }
        }

        //Prevents the creation of instances
        private SoundSpeedStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly SoundSpeedStateDescriptor _Instance = new SoundSpeedStateDescriptor();
        }
    }
}
