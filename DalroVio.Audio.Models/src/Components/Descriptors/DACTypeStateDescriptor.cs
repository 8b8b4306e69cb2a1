using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The type of the digital to analog converter of the board. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class DACTypeStateDescriptor : EnumerableStateDescriptor
    {
        public static DACTypeStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "DAC type";
            }
        }

        public override string Description
        {
            get
            {
                return "The type of the digital to analog converter of the board";
            }
        }

        //Prevents the creation of instances
        private DACTypeStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly DACTypeStateDescriptor _Instance = new DACTypeStateDescriptor();
        }
    }
}
