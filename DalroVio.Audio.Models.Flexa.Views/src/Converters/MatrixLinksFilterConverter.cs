/*
 * Filters a collection of signal-link view models for a matrix display. It drops links whose input
 * is the internal signal generator and, unless the bool input allows them, links from the audio
 * player's two processing lines. The result is either the filtered list or its count, depending on
 * which of the two shared instances the binding uses. Both instances are created once in the
 * nested Instancer and differ only in that flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    using DalroVio.Audio.Models.Flexa.Interfaces;
    using ViewModels;

    public class MatrixLinksFilterConverter : IMultiValueConverter
    {
        /// <summary>
        /// Set once at construction; true makes Convert return the number of remaining links
        /// instead of the list.
        /// </summary>
        private readonly bool m_returnCount;

        public static MatrixLinksFilterConverter Default => Instancer.DefaultIstance;

        public static MatrixLinksFilterConverter ReturnCount => Instancer.ReturnCount;

        private MatrixLinksFilterConverter(bool returnCount)
        {
            m_returnCount = returnCount;
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding must supply exactly three values: the links, the bool flag and the
            // device model. Any other count or type yields Binding.DoNothing, so the target keeps
            // its value.
            if (values.Length == 3)
            {
                var result = values[0] as IEnumerable<SignalLinkViewModel>;
                if (result != null)
                {
                    if (values[1] is bool showLinksFromInternalOrCurrentPlayer)
                    {
                        var value = values[2];
                        var supportInternalGenerator = value as ISupportInternalSignalGenerator;
                        if (supportInternalGenerator != null)
                        {
                            // This filter applies whatever the flag says; only the player filter
                            // below depends on the flag.
                            result = result.Where(l => l.Model.Input.ID != supportInternalGenerator.InternalGeneratorProcessingLineId);
                        }

                        var supportAudioPlayer = values[2] as ISupportAudioPlayer;
                        if (supportAudioPlayer != null && !showLinksFromInternalOrCurrentPlayer)
                        {
                            var leftId = supportAudioPlayer.PlayerProcessingLineId;
                            // The player occupies two consecutive input IDs, so an ID of 8
                            // excludes links from inputs 8 and 9.
                            var rightId = leftId + 1;
                            result = result.Where(x => x.Model.Input.ID != leftId && x.Model.Input.ID != rightId).ToList();
                        }
                        // Turns the filtered links into a fresh list, so the count and the
                        // returned collection come from the same snapshot.
                        var filterResult = result.ToList();
                        if (m_returnCount)
                        {
                            return filterResult.Count;
                        }
                        return filterResult;
                    }
                }
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly MatrixLinksFilterConverter DefaultIstance = new MatrixLinksFilterConverter(false);
            internal static readonly MatrixLinksFilterConverter ReturnCount = new MatrixLinksFilterConverter(true);
        }
    }
}
