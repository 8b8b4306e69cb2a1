/*
 * Turns a loaded SmaartFile back into frequency and value point lists, and turns dB magnitude and
 * degree phase into the real and imaginary parts the file stores. Spectrum and SpecAvg traces have
 * no phase: their stored magnitudes are power and are converted to dB here, and their phase points
 * are all 0.
 */
using DalroVio.Graphics;
using DalroVio.Mathematics;

namespace DalroVio.SmaartFileSupport
{
    public static class SmaartHelper
    {
        /// <summary>
        /// Produces one point per bin up to ReferenceHeader.Bins, so Frequency and Magnitude must
        /// hold at least that many values or indexing throws.
        /// </summary>
        public static List<Point> GetMagnitudePoints(SmaartFile smaartFile)
        {
            List<Point> points = new List<Point>();

            for (int i = 0; i < smaartFile.ReferenceHeader.Bins; i++)
            {
                double y;

                if ((smaartFile.ReferenceHeader.Type == Enumerators.TraceTypeEnum.Spectrum) 
                    || (smaartFile.ReferenceHeader.Type == Enumerators.TraceTypeEnum.SpecAvg))
                {
                    y = ConversionHelper.PowerToDb(smaartFile.MeasurementData.Magnitude[i]);
                }
                else
                {
                    y = smaartFile.MeasurementData.Magnitude[i];
                }

                points.Add(new Point(smaartFile.MeasurementData.Frequency[i], y));
            }

            return points;
        }
        public static List<Point> GetPhasePoints(SmaartFile smaartFile)
        {
            List<Point> points = new List<Point>();

            for (int i = 0; i < smaartFile.ReferenceHeader.Bins; i++)
            {
                double y;

                if ((smaartFile.ReferenceHeader.Type == Enumerators.TraceTypeEnum.Spectrum) 
                    || (smaartFile.ReferenceHeader.Type == Enumerators.TraceTypeEnum.SpecAvg))
                {
                    y = 0;
                }
                else
                {
                    // Phase comes from the stored rectangular pair, so non-spectrum traces need
                    // Real and Immaginary with at least Bins entries.
                    y = ConversionHelper.RadiantToDegree2(smaartFile.MeasurementData.Real[i], smaartFile.MeasurementData.Immaginary[i]);
                }

                points.Add(new Point(smaartFile.MeasurementData.Frequency[i], y));
            }

            return points;
        }

        public static double PhaseMagnitudeToReal(double phasePoint, double magnitudePoint)
        {
            // The dB magnitude is made linear and scaled by the cosine of the phase in radians, so
            // at 0° the real part equals the linear magnitude and the imaginary part below is 0.
            return ConversionHelper.DbToLinear(magnitudePoint) * Math.Cos(ConversionHelper.DegreeToRadiant(phasePoint));
        }

        public static double PhaseMagnitudeToImmaginary(double phasePoint, double magnitudePoint)
        {
            return ConversionHelper.DbToLinear(magnitudePoint) * Math.Sin(ConversionHelper.DegreeToRadiant(phasePoint));
        }
    }
}
