/*
 * Filters the InputDetails list for a matrix view. The binding supplies three values: the input
 * list, a bool flag and the model. The PEQ input is always removed. USB1_L and USB1_R are kept
 * only when the flag is true and the model implements ISupportAudioPlayer. The Default instance
 * returns the filtered list and the ReturnCount instance returns its Count, so two bindings can
 * share the same filtering rules. Any other binding shape gives Binding.DoNothing.
 */
using DalroVio.Audio.Models.Flexa.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Models.Flexa.ViewModels;
using System.Globalization;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class MatrixInputFilterConverter : IMultiValueConverter
    {
        #region Instance

        /// <summary>
        /// False for Default, which returns the list; true for ReturnCount, which returns only its
        /// size.
        /// </summary>
        private readonly bool m_returnCount;

        public static MatrixInputFilterConverter Default { get { return Instancer.DefaultIstance; } }
        public static MatrixInputFilterConverter ReturnCount { get { return Instancer.ReturnCount; } }

        private MatrixInputFilterConverter(bool returnCount)
        {
            m_returnCount = returnCount;
        }

        #endregion Instance


        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly three values are required; values[2] is not type-checked, and anything that
            // is not ISupportAudioPlayer, including null, leads to the USB inputs being hidden.
            if (values.Length != 3 || !(values[0] is IList<InputDetails>) || !(values[1] is bool))
                return System.Windows.Data.Binding.DoNothing;

            Boolean supportAudioPlayerKanban = (Boolean)values[1];
            // The bound list is never changed; the PEQ filter that follows builds a new list.
            IList<InputDetails> result = (IList<InputDetails>)values[0];

            // Filter PEQ Input
            result = result.Where(l => l.ID != (int)FlexaEnums.FlexaInputsIDs.PEQ).ToList();

            IList<InputDetails> inputDetails;

            // Both conditions must hold: a true flag with a model lacking ISupportAudioPlayer
            // still hides USB1_L and USB1_R.
            if (supportAudioPlayerKanban && values[2] is ISupportAudioPlayer)
            {
                // Show USB-1-L/ -R for ISupportAudioPlayerKanban inputs/ model types
                inputDetails = result;
            }
            else
            {
                // Hide USB-1-L & -R for invalid Kanban input views
                var temp = result
                    .Where(x => (x.ID != (int)FlexaEnums.FlexaInputsIDs.USB1_L) && x.ID != (int)FlexaEnums.FlexaInputsIDs.USB1_R).ToList();

                inputDetails = temp;
            }

            // Example: ten inputs including PEQ and both USB inputs, with the flag false, give a
            // count of 7.
            if (m_returnCount)
            {
                return inputDetails.Count;
            }

            return inputDetails;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IMultiValueConverter Members

        #region Instancer
        private static class Instancer
        {
            internal static readonly MatrixInputFilterConverter DefaultIstance = new MatrixInputFilterConverter(false);
            internal static readonly MatrixInputFilterConverter ReturnCount = new MatrixInputFilterConverter(true);
        }
        #endregion Instancer
    }
}
