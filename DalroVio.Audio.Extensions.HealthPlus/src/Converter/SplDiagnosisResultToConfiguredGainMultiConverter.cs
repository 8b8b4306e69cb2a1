/*
 * Finds the test tone whose frequency matches a diagnosis result and returns that tone's
 * configured gain passed through ConversionHelper.VPeakToVRms. It serves a multi-binding that is
 * fed the result and the speaker's measure data.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart;
using DalroVio.Mathematics;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    public class SplDiagnosisResultToConfiguredGainMultiConverter : IMultiValueConverter
    {
        #region Properties

        public static SplDiagnosisResultToConfiguredGainMultiConverter Default => instanceBuilder.DefaultInstance;

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor is private, so Default is the only instance.
        /// </summary>
        private SplDiagnosisResultToConfiguredGainMultiConverter()
        {
        }

        #endregion

        #region IMultiValueConverter member

        #region Public methods

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Needs at least two values: the DiagnosisResult first and the SpeakerMateMeasureData
            // second. Any other shape leaves the target unchanged.
            if (values.Length >= 2 && values[0] is DiagnosisResult result && values[1] is SpeakerMateMeasureData data)
            {
                // Frequencies are compared exactly. Tone 1 is checked first, so it wins when both
                // tones share the result's frequency.
                if (data.Config.SPLTone1.Frequency == result.Frequency)
                    return ConversionHelper.VPeakToVRms(data.Config.SPLTone1.Gain);

                if (data.Config.SPLTone2.Frequency == result.Frequency)
                    return ConversionHelper.VPeakToVRms(data.Config.SPLTone2.Gain);

                // A result at neither tone frequency yields NaN rather than DoNothing, so the
                // target still gets a value.
                return double.NaN;
            }

            return Binding.DoNothing;
        }

        #endregion

        #region Unsupported methods

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result");
        }

        #endregion

        #endregion

        #region Nested classes

        private static class instanceBuilder
        {
            internal static readonly SplDiagnosisResultToConfiguredGainMultiConverter DefaultInstance = new();
        }

        #endregion
    }
}
