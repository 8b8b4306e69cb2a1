using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The locking of the crossover preview. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class CrossOverPreviewLockingStateDescriptor : EnumerableStateDescriptor
    {
        public static CrossOverPreviewLockingStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Crossover preview locking";
            }
        }

        public override string Description
        {
            get
            {
                return "The locking of the crossover preview";
            }
        }

        //Prevents the creation of instances
        private CrossOverPreviewLockingStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly CrossOverPreviewLockingStateDescriptor _Instance = new CrossOverPreviewLockingStateDescriptor();
        }
    }
}
