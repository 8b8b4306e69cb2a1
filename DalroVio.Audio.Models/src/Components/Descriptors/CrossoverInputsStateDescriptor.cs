using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The inputs the crossover takes its ways from. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class CrossoverInputsStateDescriptor : StateDescriptor
    {
        public static CrossoverInputsStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Crossover inputs";
            }
        }

        public override string Description
        {
            get
            {
                return "The inputs the crossover takes its ways from";
            }
        }

        //Prevents the creation of instances
        private CrossoverInputsStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly CrossoverInputsStateDescriptor _Instance = new CrossoverInputsStateDescriptor();
        }
    }
}
