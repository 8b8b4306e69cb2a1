using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// How many times the watchdog has reset the board. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class WDTResetCountStateDescriptor : DiscreteStateDescriptor
    {
        public static WDTResetCountStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Watchdog reset count";
            }
        }

        public override string Description
        {
            get
            {
                return "How many times the watchdog has reset the board";
            }
        }

        //Prevents the creation of instances
        private WDTResetCountStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly WDTResetCountStateDescriptor _Instance = new WDTResetCountStateDescriptor();
        }
    }
}
