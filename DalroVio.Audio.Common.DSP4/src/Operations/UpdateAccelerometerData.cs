using DalroVio.Entities;

namespace DalroVio.Audio.Common.DSP4.Operations
{
    /// <summary>
    /// Carries the three accelerometer axis readings exactly as passed in; no scaling or rounding
    /// is done here.
    /// </summary>
    public class UpdateAccelerometerData : Operation
    {
        /// <summary>
        /// Accelerometric information about X-axis
        /// </summary>
        public double XAxisAccelerometers { get; set; }
        /// <summary>
        /// Accelerometric information about Y-axis
        /// </summary>
        public double YAxisAccelerometers { get; set; }
        /// <summary>
        /// Accelerometric information about Z-axis
        /// </summary>
        public double ZAxisAccelerometers { get; set; }

        public UpdateAccelerometerData(double xAxisAccelerometers, double yAxisAccelerometers, double zAxisAccelerometers)
        {
            XAxisAccelerometers = xAxisAccelerometers;
            YAxisAccelerometers = yAxisAccelerometers;
            ZAxisAccelerometers = zAxisAccelerometers;
        }
    }
}
