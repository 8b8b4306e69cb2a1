using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The voltage above which the amplifier protects itself. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class VoltageProtectionStateDescriptor : NumericalStateDescriptor
    {
        public static VoltageProtectionStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Voltage protection";
            }
        }

        public override string Description
        {
            get
            {
                return "The voltage above which the amplifier protects itself";
            }
        }

        //Prevents the creation of instances
        private VoltageProtectionStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly VoltageProtectionStateDescriptor _Instance = new VoltageProtectionStateDescriptor();
        }
    }
}
