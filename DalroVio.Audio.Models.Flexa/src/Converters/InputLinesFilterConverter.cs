/*
 * Filters the bound signal processing line view models, returning either the filtered list or its
 * count, depending on the shared instance used. Signal generator lines are always removed. Audio
 * player lines are kept only when the second value is true and the third implements
 * ISupportAudioPlayer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Blocks;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class InputLinesFilterConverter : IMultiValueConverter
    {
        /// <summary>
        /// True only for the ReturnCount instance, false for Default.
        /// </summary>
        private readonly bool m_returnCount;

        public static InputLinesFilterConverter Default
        {
            get { return Instancer.DefaultIstance; }
        }

        public static InputLinesFilterConverter ReturnCount
        {
            get { return Instancer.ReturnCount; }
        }

        private InputLinesFilterConverter(bool returnCount)
        {
            m_returnCount = returnCount;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Requires exactly three values: the line list, a bool flag, and the object tested for
            // audio player support. Anything else gives DoNothing.
            if (values.Length != 3 || !(values[0] is IList<ISignalProcessingLineViewModel>) || !(values[1] is bool))
            {
                return Binding.DoNothing;
            }

            var filterAudioPlayer = (bool) values[1];
            var lines = (IList<ISignalProcessingLineViewModel>) values[0];
            // Reassigns the local to a new list, so the bound list itself is never modified.
            lines = lines.Where(l => !(l.Model is SignalGeneratorSignalProcessingLine)).ToList();

            IList<ISignalProcessingLineViewModel> res;
            // Both conditions must hold to keep audio player lines. For example, flag true with a
            // third value lacking ISupportAudioPlayer still removes them.
            if (!filterAudioPlayer || !(values[2] is Interfaces.ISupportAudioPlayer))
            {
                var withoutPlayer = lines.Where(x => !(x.Model is AudioPlayerSignalProcessingLine)).ToList();
                res = withoutPlayer;
            }
            else
            {
                res = lines;
            }

            if (m_returnCount)
            {
                // Boxed int count taken after both filters.
                return res.Count;
            }
            return res;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            public static readonly InputLinesFilterConverter DefaultIstance = new InputLinesFilterConverter(false);
            public static readonly InputLinesFilterConverter ReturnCount = new InputLinesFilterConverter(true);
        }
    }
}
