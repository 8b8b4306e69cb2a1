using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// How the board switches between its inputs. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class SwitchBehaviourStateDescriptor : EnumerableStateDescriptor
    {
        public static SwitchBehaviourStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Switch behaviour";
            }
        }

        public override string Description
        {
            get
            {
                return "How the board switches between its inputs";
            }
        }

        //Prevents the creation of instances
        private SwitchBehaviourStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly SwitchBehaviourStateDescriptor _Instance = new SwitchBehaviourStateDescriptor();
        }
    }
}
