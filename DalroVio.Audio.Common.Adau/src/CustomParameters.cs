/*
 * Holds a set of 16-bit ratio, threshold, hysteresis and range values plus two floats, and turns
 * them into one byte array by writing each property in a fixed order through the Write extension
 * on MemoryStream. A new instance has every value at zero until SetDefaultParameters fills in the
 * stock set. GetBytes can be called at any time and writes whatever values are held at that
 * moment.
 */
using DalroVio.Extensions;
using System;

namespace DalroVio.Audio.Common.Adau
{
    public class CustomParameters
    {
        public Int16 VOutConvRatioMin { get; set; }
        public Int16 VOutConvRatioMax { get; set; }
        public Int16 IOutConvRatioMin { get; set; }
        public Int16 IOutConvRatioMax { get; set; }
        public Int16 TempConvRatioMin { get; set; }
        public Int16 TempConvRatioMax { get; set; }
        public Int16 VAuxPConvRatioMin { get; set; }
        public Int16 VAuxPConvRatioMax { get; set; }
        public Int16 VAuxNConvRatioMin { get; set; }
        public Int16 VAuxNConvRatioMax { get; set; }
        public Int16 IAVGThresholdLo { get; set; }
        public Int16 IAVGThresholdHi { get; set; }
        public float IAVGEigenVal { get; set; }
        public Int16 TempThresholdMin { get; set; }
        public Int16 TempThresholdMed { get; set; }
        public Int16 TempThresholdMax { get; set; }
        public Int16 TempHyst { get; set; }
        public Int16 TempLimitThreshold { get; set; }
        public Int16 TempLimitHyst { get; set; }
        public float ImpedenceEigenVal { get; set; }
        public Int16 ImpedenceMax { get; set; }
        public Int16 ImpedenceVThreshold { get; set; }

        public Int16 VAUXPRangeMin { get; set; }
        public Int16 VAUXPRangeMax { get; set; }
        public Int16 VAUXNRangeMin { get; set; }
        public Int16 VAUXNRangeMax { get; set; }



        /// <summary>
        /// The byte layout follows the order of these calls, not the order in which the properties
        /// are declared, although the two match as written. Reordering, adding or removing a call
        /// shifts every later value in the array. The Write overloads come from
        /// DalroVio.Extensions, which decides how many bytes each value takes and in what byte
        /// order.
        /// </summary>
        public byte[] GetBytes()
        {
            using (var memoryStream = new System.IO.MemoryStream())
            {
                memoryStream.Write(VOutConvRatioMin);
                memoryStream.Write(VOutConvRatioMax);
                memoryStream.Write(IOutConvRatioMin);
                memoryStream.Write(IOutConvRatioMax);
                memoryStream.Write(TempConvRatioMin);
                memoryStream.Write(TempConvRatioMax);
                memoryStream.Write(VAuxPConvRatioMin);
                memoryStream.Write(VAuxPConvRatioMax);
                memoryStream.Write(VAuxNConvRatioMin);
                memoryStream.Write(VAuxNConvRatioMax);
                memoryStream.Write(IAVGThresholdLo);
                memoryStream.Write(IAVGThresholdHi);
                // IAVGEigenVal, and later ImpedenceEigenVal, go through the float overload of
                // Write rather than the Int16 one.
                memoryStream.Write(IAVGEigenVal);
                memoryStream.Write(TempThresholdMin);
                memoryStream.Write(TempThresholdMed);
                memoryStream.Write(TempThresholdMax);
                memoryStream.Write(TempHyst);
                memoryStream.Write(TempLimitThreshold);
                memoryStream.Write(TempLimitHyst);
                memoryStream.Write(ImpedenceEigenVal);
                memoryStream.Write(ImpedenceMax);
                memoryStream.Write(ImpedenceVThreshold);
                memoryStream.Write(VAUXPRangeMin);
                memoryStream.Write(VAUXPRangeMax);
                memoryStream.Write(VAUXNRangeMin);
                memoryStream.Write(VAUXNRangeMax);

                // ToArray copies only the bytes that were written, not the stream's spare
                // capacity.
                return memoryStream.ToArray();
            }
        }

        public void SetDefaultParameters()
        {
            VOutConvRatioMin = 0;
            VOutConvRatioMax = 2840;
            IOutConvRatioMin = 0;
            IOutConvRatioMax = 2121;
            TempConvRatioMin = 1060;
            // In these defaults TempConvRatioMin is larger than TempConvRatioMax (1060 against
            // -240), so no code may assume that a Min value is below its Max.
            TempConvRatioMax = -240;
            VAuxPConvRatioMin = 0;
            VAuxPConvRatioMax = 2150;
            VAuxNConvRatioMin = -3333;
            VAuxNConvRatioMax = 500;
            IAVGThresholdLo = 105;
            IAVGThresholdHi = 210;
            IAVGEigenVal = 0.98f;
            // The three temperature thresholds rise in steps of 50 (750, 800, 850), and
            // TempLimitThreshold reuses the middle value, 800.
            TempThresholdMin = 750;
            TempThresholdMed = 800;
            TempThresholdMax = 850;
            TempHyst = 20;
            TempLimitThreshold = 800;
            TempLimitHyst = 20;
            ImpedenceEigenVal = 0.999f;
            ImpedenceMax = 250;
            ImpedenceVThreshold = 20;
            VAUXPRangeMin = 1080;
            VAUXPRangeMax = 1700;
            // The VAUXN range is the VAUXP range with the sign flipped: 1080..1700 becomes
            // -1700..-1080, which keeps Min below Max.
            VAUXNRangeMin = -1700;
            VAUXNRangeMax = -1080;
        }
    }
}
