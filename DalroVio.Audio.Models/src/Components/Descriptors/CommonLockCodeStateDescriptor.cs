using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The lock code shared by the DSP channels. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class CommonLockCodeStateDescriptor : StateDescriptor
    {
        public static CommonLockCodeStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Common lock code";
            }
        }

        public override string Description
        {
            get
            {
                return "The lock code shared by the DSP channels";
            }
        }

        //Prevents the creation of instances
        private CommonLockCodeStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly CommonLockCodeStateDescriptor _Instance = new CommonLockCodeStateDescriptor();
        }
    }
}
