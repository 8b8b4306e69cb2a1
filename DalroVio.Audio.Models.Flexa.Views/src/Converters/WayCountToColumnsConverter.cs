/*
 * Works out how many grid columns to use for a set of signal links. It drops links fed by the
 * internal signal generator and, when not in stereo, links fed by the audio player, then caps the
 * remaining count. The third value is tested separately for each capability, so neither, one or
 * both filters may apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.ViewModels;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class WayCountToColumnsConverter : IMultiValueConverter
    {
        #region Properties

        public static WayCountToColumnsConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region Constructors

        private WayCountToColumnsConverter()
        {
        }
        #endregion

        #region IMultiValueConverter implementation

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IEnumerable<SignalLinkViewModel> links;
            if(values.Length != 3
                || (links = values[0] as IEnumerable<SignalLinkViewModel>) == null
                || !(values[1] is bool))
            {
                return Binding.DoNothing;
            }
            bool stereo = (bool)values[1];
            ISupportInternalSignalGenerator supportInternalGenerator = values[2] as ISupportInternalSignalGenerator;
            if(supportInternalGenerator != null)
            {
                // This filter is lazy and runs only when the sequence is enumerated below. It
                // removes links whose input ID equals the generator line.
                links = links.Where(l => l.Model.Input.ID != supportInternalGenerator.InternalGeneratorProcessingLineId);
            }
            ISupportAudioPlayer supportPlayer = values[2] as ISupportAudioPlayer;
            // In mono, links on PlayerProcessingLineId and on the next ID are both removed; in
            // stereo they stay.
            if(supportPlayer != null && !stereo)
            {
                int leftId = supportPlayer.PlayerProcessingLineId;
                int rightId = leftId + 1;
                links = links.Where(x => x.Model.Input.ID != leftId && x.Model.Input.ID != rightId).ToList();
            }
            int relationCount = links.ToList().Count;
            // Counts up to 4 map to themselves, 5 to 8 give 4 columns, and more than 8 give 8. For
            // example, 6 links with 2 on the player lines in mono leave 4 and give 4 columns,
            // while 10 remaining links give 8.
            if(relationCount <= 4)
            {
                return relationCount;
            }
            if(relationCount > 4 && relationCount <= 8)
            {
                return 4;
            }
            return 8;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion

        #region Instancer

        private static class Instancer
        {
            internal static readonly WayCountToColumnsConverter _Instance = new WayCountToColumnsConverter();
        }
        #endregion
    }
}
