using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The damping factor the damping control keeps. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class DampingFactorStateDescriptor : NumericalStateDescriptor
    {
        public static DampingFactorStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Damping factor";
            }
        }

        public override string Description
        {
            get
            {
                return "The damping factor the damping control keeps";
            }
        }

        //Prevents the creation of instances
        private DampingFactorStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly DampingFactorStateDescriptor _Instance = new DampingFactorStateDescriptor();
        }
    }
}
