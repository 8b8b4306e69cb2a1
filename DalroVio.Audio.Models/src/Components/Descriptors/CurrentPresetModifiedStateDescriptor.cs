using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Whether the current preset has been modified since it was loaded. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class CurrentPresetModifiedStateDescriptor : BooleanStateDescriptor
    {
        public static CurrentPresetModifiedStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Current preset modified";
            }
        }

        public override string Description
        {
            get
            {
                return "Whether the current preset has been modified since it was loaded";
            }
        }

        //Prevents the creation of instances
        private CurrentPresetModifiedStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly CurrentPresetModifiedStateDescriptor _Instance = new CurrentPresetModifiedStateDescriptor();
        }
    }
}
