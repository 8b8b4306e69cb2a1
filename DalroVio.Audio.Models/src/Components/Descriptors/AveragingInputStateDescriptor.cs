using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The averaging applied to the GPO input tone reading. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class AveragingInputStateDescriptor : NumericalStateDescriptor
    {
        public static AveragingInputStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Averaging input";
            }
        }

        public override string Description
        {
            get
            {
                return "The averaging applied to the GPO input tone reading";
            }
        }

        //Prevents the creation of instances
        private AveragingInputStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly AveragingInputStateDescriptor _Instance = new AveragingInputStateDescriptor();
        }
    }
}
