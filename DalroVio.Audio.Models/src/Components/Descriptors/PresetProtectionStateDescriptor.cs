using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// How the channel's preset is protected. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class PresetProtectionStateDescriptor : EnumerableStateDescriptor
    {
        public static PresetProtectionStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Preset protection";
            }
        }

        public override string Description
        {
            get
            {
                return "How the channel's preset is protected";
            }
        }

        //Prevents the creation of instances
        private PresetProtectionStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly PresetProtectionStateDescriptor _Instance = new PresetProtectionStateDescriptor();
        }
    }
}
