using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Whether the boost stage of the module works. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class BoostOkStateDescriptor : BooleanStateDescriptor
    {
        public static BoostOkStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Boost ok";
            }
        }

        public override string Description
        {
            get
            {
                return "Whether the boost stage of the module works";
            }
        }

        //Prevents the creation of instances
        private BoostOkStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly BoostOkStateDescriptor _Instance = new BoostOkStateDescriptor();
        }
    }
}
