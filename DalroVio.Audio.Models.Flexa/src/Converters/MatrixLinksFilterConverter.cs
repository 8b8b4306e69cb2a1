/*
 * Filters a list of signal links for a matrix view by the ID of each link's Input. The binding
 * supplies three values: the link list, a bool flag and the model. Links whose input is PEQ are
 * always removed. Links from USB1_L or USB1_R survive only when the flag is true and the model
 * implements ISupportAudioPlayer. Default returns the filtered list and ReturnCount returns its
 * Count, so they can be bound together and agree. Any other binding shape gives Binding.DoNothing.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models.Flexa.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class MatrixLinksFilterConverter : IMultiValueConverter
    {
        #region Instance
        /// <summary>
        /// Chooses between returning the filtered links (false, Default) and returning their number
        /// (true, ReturnCount).
        /// </summary>
        private readonly bool m_returnCount;



        public static MatrixLinksFilterConverter Default { get { return Instancer.DefaultIstance; } }
        public static MatrixLinksFilterConverter ReturnCount { get { return Instancer.ReturnCount; } }

        

        private MatrixLinksFilterConverter(bool returnCount)
        {
            m_returnCount = returnCount;
        }

        #endregion Instance

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // There must be exactly three values, and the first must be an IList<ISignalLink>; a
            // null or differently typed list gives Binding.DoNothing instead of an empty result.
            if (values.Length != 3 || !(values[0] is IList<ISignalLink>) || !(values[1] is bool))
                return System.Windows.Data.Binding.DoNothing;


            Boolean supportAudioPlayerKanban = (Boolean)values[1];
            IList<ISignalLink> result = (IList<ISignalLink>)values[0];

            // Filter PEQ Input
            result = result.Where(l => (Int32)l.Input.ID != (int)FlexaEnums.FlexaInputsIDs.PEQ).ToList();

            IList<ISignalLink> links;

            // Only the combination of a true flag and an ISupportAudioPlayer model keeps the USB
            // links; a null model hides them.
            if (supportAudioPlayerKanban && values[2] is ISupportAudioPlayer)
            {
                // Show USB-1-L/ -R for ISupportAudioPlayerKanban inputs/ model types
                links = result;
            }
            else
            {
                // Hide USB-1-L & -R for invalid Kanban input views
                var temp =
                    result.Where(
                        x =>
                            x.Input.ID != (int)FlexaEnums.FlexaInputsIDs.USB1_L &&
                            (Int32)x.Input.ID != (int)FlexaEnums.FlexaInputsIDs.USB1_R).ToList();

                links = temp;
            }

            // Example: eight links, one from PEQ and two from USB1_L and USB1_R, give 5 when
            // hidden and 7 when shown.
            if (m_returnCount)
            {
                return links.Count;
            }

            return links;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IMultiValueConverter Members

        #region Instancer

        private static class Instancer
        {
            internal static readonly MatrixLinksFilterConverter DefaultIstance = new MatrixLinksFilterConverter(false);
            internal static readonly MatrixLinksFilterConverter ReturnCount = new MatrixLinksFilterConverter(true);
        }

        #endregion Instancer

    }
}
