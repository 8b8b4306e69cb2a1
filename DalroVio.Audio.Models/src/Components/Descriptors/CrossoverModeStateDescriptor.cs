using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// How the crossover splits the signal among the ways. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class CrossoverModeStateDescriptor : EnumerableStateDescriptor
    {
        public static CrossoverModeStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Crossover mode";
            }
        }

        public override string Description
        {
            get
            {
                return "How the crossover splits the signal among the ways";
            }
        }

        //Prevents the creation of instances
        private CrossoverModeStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly CrossoverModeStateDescriptor _Instance = new CrossoverModeStateDescriptor();
        }
    }
}
