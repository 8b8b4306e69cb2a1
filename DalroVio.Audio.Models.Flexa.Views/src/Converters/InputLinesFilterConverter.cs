/*
 * Filters a list of signal-processing line view models through
 * InputSourceViewModel.FilterInputLines. It returns either the filtered list or its count. The
 * bound values are the lines, a flag for removing multi-routing lines, and an entity model.
 * Default returns the list and ReturnCount returns the count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common.ViewModels;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Entities;
using DalroVio.Audio.Models.Flexa.Blocks;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class InputLinesFilterConverter : IMultiValueConverter
    {
        public static InputLinesFilterConverter Default { get { return Instancer.DefaultIstance; } }
        public static InputLinesFilterConverter ReturnCount { get { return Instancer.ReturnCount; } }
        
        private static class Instancer
        {
            internal static readonly InputLinesFilterConverter DefaultIstance = new InputLinesFilterConverter(false);
            internal static readonly InputLinesFilterConverter ReturnCount = new InputLinesFilterConverter(true);
        }

        /// <summary>
        /// Chooses between the two results; set only by the private constructor.
        /// </summary>
        private readonly bool m_returnCount;

        private InputLinesFilterConverter(bool returnCount)
        {
            m_returnCount = returnCount;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            IList<ISignalProcessingLineViewModel> processingLines;
            bool removeMultiRoutingLines;

            // The first value must itself implement IList of the view model interface. A List of a
            // derived view model type fails the as cast, and the binding then does nothing.
            if (values.Length != 3
                || (processingLines = (values[0] as IList<ISignalProcessingLineViewModel>)) == null
                || !(values[1] is bool))
            {
                return Binding.DoNothing;
            }

            removeMultiRoutingLines = (bool)values[1];

            // values[2] is passed as null when it is not an IEntityModel; what that means is left
            // to FilterInputLines.
            IList<ISignalProcessingLineViewModel> items = InputSourceViewModel.FilterInputLines(processingLines, removeMultiRoutingLines, values[2] as IEntityModel);

            // The count is returned boxed as an int.
            if (m_returnCount)
                return items.Count;
            else
                return items;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
