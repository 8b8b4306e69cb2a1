using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The averaging applied to the GPO impedance reading. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class AveragingImpedenceStateDescriptor : NumericalStateDescriptor
    {
        public static AveragingImpedenceStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Averaging impedance";
            }
        }

        public override string Description
        {
            get
            {
                return "The averaging applied to the GPO impedance reading";
            }
        }

        //Prevents the creation of instances
        private AveragingImpedenceStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly AveragingImpedenceStateDescriptor _Instance = new AveragingImpedenceStateDescriptor();
        }
    }
}
