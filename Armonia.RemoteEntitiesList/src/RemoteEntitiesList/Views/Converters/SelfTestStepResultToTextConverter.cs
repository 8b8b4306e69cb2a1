/*
 * Turns a self-test step result into the text shown in the view: localized words for failed and
 * succeeded, and a dash for not executed. It works one way only and is shared as a single instance
 * through Default.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;
using SelfTest;

namespace Armonia.RemoteEntitiesList.Views.Converters
{
    public class SelfTestStepResultToTextConverter : IValueConverter
    {
        public static SelfTestStepResultToTextConverter Default => Instancer._Instance;

        #region Constructors

        private SelfTestStepResultToTextConverter()
        {
        }

        #endregion

        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TestResult step;

            // Any value that is not a TestResult, including null, leaves the binding target
            // unchanged.
            if (value is TestResult result)
            {
                step = result;
            }
            else
            {
                return Binding.DoNothing;
            }

            switch (step)
            {
                case TestResult.Failed:
                    return LocalizationManager.GetResource<string>(AudioCommonTextKeys.Failed);
                case TestResult.NotExecuted:
                    return "-";
                case TestResult.Succeded:
                    return LocalizationManager.GetResource<string>(AudioCommonTextKeys.Succeeded); 
                default:
                    // Values outside the three handled members throw instead of showing text.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way; writing a value back from the view throws.
            throw new NotImplementedException("Not implemented");
        }

        #endregion

        #region Private Types

        /// <summary>
        /// Holds the only instance, since the constructor is private.
        /// </summary>
        private static class Instancer
        {
            #region Fields

            internal static readonly SelfTestStepResultToTextConverter _Instance = new SelfTestStepResultToTextConverter();

            #endregion
        }

        #endregion
    }
}
