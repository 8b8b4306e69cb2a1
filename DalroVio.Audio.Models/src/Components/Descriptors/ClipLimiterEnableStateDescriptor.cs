using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Whether the clip limiter of the channel is enabled. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class ClipLimiterEnableStateDescriptor : BooleanStateDescriptor
    {
        public static ClipLimiterEnableStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Clip limiter enable";
            }
        }

        public override string Description
        {
            get
            {
                return "Whether the clip limiter of the channel is enabled";
            }
        }

        //Prevents the creation of instances
        private ClipLimiterEnableStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly ClipLimiterEnableStateDescriptor _Instance = new ClipLimiterEnableStateDescriptor();
        }
    }
}
