/*
 * Describes the accelerometer Y reading as a numerical state, shared as one instance whose name
 * and description are both "Accelerometer Y".
 */
namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    public sealed class AccelerometerYStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static AccelerometerYStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Accelerometer Y";
            }
        }

        public override string Description
        {
            get
            {
                return "Accelerometer Y";
            }
        }

        /// <summary>
        /// The empty static constructor stops the runtime from initializing _Instance early, so the
        /// descriptor is built on the first read of Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly AccelerometerYStateDescriptor _Instance = new AccelerometerYStateDescriptor();
        }

        private AccelerometerYStateDescriptor() : base()
        {
        }
    }
}
