/*
 * Describes the analog input voltage as a numerical state, shared as one instance whose name and
 * description are both "Meter VIn".
 */
namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    public sealed class AnalogInputVoltageStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static AnalogInputVoltageStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Meter VIn";
            }
        }

        public override string Description
        {
            get
            {
                return "Meter VIn";
            }
        }

        /// <summary>
        /// The empty static constructor stops the runtime from initializing _Instance early, so the
        /// descriptor is built on the first read of Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly AnalogInputVoltageStateDescriptor _Instance = new AnalogInputVoltageStateDescriptor();
        }

        private AnalogInputVoltageStateDescriptor() : base()
        {
        }
    }
}
