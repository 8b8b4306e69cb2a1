/*
 * Describes an accelerometer pitch reading as a numerical state, shared as one instance whose name
 * and description are both "Accelerometer Pitch".
 */
namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    public sealed class AccelerometerPitchStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static AccelerometerPitchStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Accelerometer Pitch";
            }
        }

        public override string Description
        {
            get
            {
                return "Accelerometer Pitch";
            }
        }

        /// <summary>
        /// The empty static constructor stops the runtime from initializing _Instance early, so the
        /// descriptor is built on the first read of Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly AccelerometerPitchStateDescriptor _Instance = new AccelerometerPitchStateDescriptor();
        }

        private AccelerometerPitchStateDescriptor() : base()
        {
        }
    }
}
