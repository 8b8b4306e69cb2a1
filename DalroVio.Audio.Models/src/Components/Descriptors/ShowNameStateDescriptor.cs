using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Whether the device shows its name on its display. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class ShowNameStateDescriptor : BooleanStateDescriptor
    {
        public static ShowNameStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Show name";
            }
        }

        public override string Description
        {
            get
            {
                return "Whether the device shows its name on its display";
            }
        }

        //Prevents the creation of instances
        private ShowNameStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly ShowNameStateDescriptor _Instance = new ShowNameStateDescriptor();
        }
    }
}
