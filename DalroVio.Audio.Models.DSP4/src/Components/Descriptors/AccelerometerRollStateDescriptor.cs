/*
 * Describes an accelerometer roll reading as a numerical state, shared as one instance whose name
 * and description are both "Accelerometer Roll".
 */
namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    public sealed class AccelerometerRollStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static AccelerometerRollStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Accelerometer Roll";
            }
        }

        public override string Description
        {
            get
            {
                return "Accelerometer Roll";
            }
        }

        /// <summary>
        /// The empty static constructor stops the runtime from initializing _Instance early, so the
        /// descriptor is built on the first read of Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly AccelerometerRollStateDescriptor _Instance = new AccelerometerRollStateDescriptor();
        }

        private AccelerometerRollStateDescriptor() : base()
        {
        }
    }
}
