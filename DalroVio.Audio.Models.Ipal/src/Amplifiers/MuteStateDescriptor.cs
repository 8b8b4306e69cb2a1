using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Ipal.Amplifiers
{
    /// <summary>
    /// Base descriptor of a mute switch; derived descriptors keep its name and give their own
    /// description.
    /// </summary>
    public abstract class MuteStateDescriptor : BooleanStateDescriptor
    {
        public override string Name => "Mute";
        public override string Description => "Mute activation and status";
    }
}
