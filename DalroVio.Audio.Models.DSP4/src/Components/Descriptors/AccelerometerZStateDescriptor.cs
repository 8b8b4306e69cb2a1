/*
 * Describes the accelerometer Z reading as a numerical state, shared as one instance whose name
 * and description are both "Accelerometer Z".
 */
namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    public sealed class AccelerometerZStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static AccelerometerZStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Accelerometer Z";
            }
        }

        public override string Description
        {
            get
            {
                return "Accelerometer Z";
            }
        }

        /// <summary>
        /// The empty static constructor stops the runtime from initializing _Instance early, so the
        /// descriptor is built on the first read of Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly AccelerometerZStateDescriptor _Instance = new AccelerometerZStateDescriptor();
        }

        private AccelerometerZStateDescriptor() : base()
        {
        }
    }
}
