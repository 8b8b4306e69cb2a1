/*
 * Describes the accelerometer X reading as a numerical state, shared as one instance whose name
 * and description are both "Accelerometer X".
 */
namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    public sealed class AccelerometerXStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static AccelerometerXStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Accelerometer X";
            }
        }

        public override string Description
        {
            get
            {
                return "Accelerometer X";
            }
        }

        /// <summary>
        /// The empty static constructor stops the runtime from initializing _Instance early, so the
        /// descriptor is built on the first read of Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly AccelerometerXStateDescriptor _Instance = new AccelerometerXStateDescriptor();
        }

        private AccelerometerXStateDescriptor() : base()
        {
        }
    }
}
