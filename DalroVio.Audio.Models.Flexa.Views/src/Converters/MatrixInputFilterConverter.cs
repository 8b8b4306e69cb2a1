/*
 * Filters the inputs offered to a matrix. It drops the internal signal generator line and,
 * depending on the bound entity and flag, the audio player lines, then returns the remaining
 * inputs or their count. The bound values are the inputs, a flag for removing multi-routing lines,
 * and the entity. When the entity exposes a generator or player line ID, lines are matched by ID;
 * otherwise they are matched by line type. Default returns the list and ReturnCount returns the
 * count.
 */
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class MatrixInputFilterConverter : IMultiValueConverter
    {
        public static MatrixInputFilterConverter Default { get { return Instancer.DefaultIstance; } }
        public static MatrixInputFilterConverter ReturnCount { get { return Instancer.ReturnCount; } }
        
        private static class Instancer
        {
            internal static readonly MatrixInputFilterConverter DefaultIstance = new MatrixInputFilterConverter(false);
            internal static readonly MatrixInputFilterConverter ReturnCount = new MatrixInputFilterConverter(true);
        }

        private readonly bool m_returnCount;

        private MatrixInputFilterConverter(bool returnCount)
        {
            m_returnCount = returnCount;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            IEnumerable<InputDetails> inputs;
            bool removeMultiRoutingLines;

            // Each of the three checks leaves the binding unchanged on failure.
            if (values.Length != 3)
            {
                return Binding.DoNothing;
            }

            inputs = values[0] as IEnumerable<InputDetails>;
            if (inputs == null)
            {
                return Binding.DoNothing;
            }

            if (!(values[1] is bool))
            {
                return Binding.DoNothing;
            }

            removeMultiRoutingLines = (bool)values[1];


            object entity = values[2];
            var supportInternalGenerator = entity as ISupportInternalSignalGenerator;
            if (supportInternalGenerator != null)
            {
                // Only the line with the generator's ID is removed; a
                // SignalGeneratorSignalProcessingLine with another ID stays.
                inputs = inputs.Where(l => l.ID != supportInternalGenerator.InternalGeneratorProcessingLineId);
            }
            else
            {
                // Without the interface, every generator line is removed by its type.
                inputs = inputs.Where(x => !(x.Line is SignalGeneratorSignalProcessingLine));
            }


            var supportAudioPlayer = values[2] as ISupportAudioPlayer;
            if (supportAudioPlayer != null)
            {
                // The player pair is removed only when removeMultiRoutingLines is false; when it
                // is true the player lines stay in the list.
                if (!removeMultiRoutingLines)
                {
                    var leftId = supportAudioPlayer.PlayerProcessingLineId;
                    // The player is treated as two consecutive IDs, left then right. A
                    // PlayerProcessingLineId of 10 removes inputs 10 and 11.
                    var rightId = leftId + 1;

                    inputs = inputs.Where(x => x.ID != leftId && x.ID != rightId).ToList();
                }
            } 
            else
            {
                // An entity without the player interface drops every audio player line by type,
                // whatever the flag.
                inputs = inputs.Where(x => !(x.Line is AudioPlayerSignalProcessingLine));
            }

            // The deferred filters run here, once, so the list or count reflects the inputs at the
            // time of conversion.
            var list = inputs.ToList();

            if (m_returnCount)
                return list.Count;
            
            return list;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
