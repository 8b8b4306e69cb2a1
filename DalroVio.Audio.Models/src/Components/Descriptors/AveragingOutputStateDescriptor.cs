using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The averaging applied to the GPO output tone reading. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class AveragingOutputStateDescriptor : NumericalStateDescriptor
    {
        public static AveragingOutputStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Averaging output";
            }
        }

        public override string Description
        {
            get
            {
                return "The averaging applied to the GPO output tone reading";
            }
        }

        //Prevents the creation of instances
        private AveragingOutputStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly AveragingOutputStateDescriptor _Instance = new AveragingOutputStateDescriptor();
        }
    }
}
