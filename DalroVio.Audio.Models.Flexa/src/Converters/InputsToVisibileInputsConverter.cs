/*
 * Filters a bound sequence of signal inputs down to the ones a Flexa view should list. The Flexa
 * is taken from the first input whose RootEntity is a Flexa. Its dedicated signal-generator input
 * is always removed when it exists. The USB1_L and USB1_R inputs are also removed when the model
 * does not implement ISupportAudioPlayer. A null or empty sequence, or one with no Flexa root,
 * gives Binding.DoNothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flexa = DalroVio.Audio.Models.Flexa.Flexa;
using System.Globalization;
using DalroVio.Audio.Models.Flexa.Interfaces;
using System.Windows.Data;
using DalroVio.Audio.Common.Interfaces;


namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class InputsToVisibileInputsConverter : IValueConverter
    {
        public static InputsToVisibileInputsConverter Default { get { return Instancer._Instance; } }
        private InputsToVisibileInputsConverter()
        {
        }
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var inputs = value as IEnumerable<ISignalInput>;

            if (inputs == null)
                return Binding.DoNothing;

            // The sequence is copied to a list once, so the emptiness check, the Flexa lookup and
            // the returned filter all work on the same snapshot.
            var _list_ = inputs.ToList();
            if (!_list_.Any())
                return Binding.DoNothing;
            
            // Only the first Flexa found is consulted, and its hidden IDs are applied to every
            // input in the list.
            Flexa flexa = _list_.Select(s => s.RootEntity).OfType<Flexa>().FirstOrDefault();

            if (flexa == null)
                return Binding.DoNothing;

           var hiddenIds = new List<int>();

            //Hide the FlexaSignalGenerator (dedicated tone generator input) 
            var flexaSignalGenerator = flexa.GetSignalGeneratorMatrixSignalInput();
            if (flexaSignalGenerator != null)
            {
                hiddenIds.Add(flexaSignalGenerator.ID);
            }

            // Hide USB-1-L && USB-1-R inputs if the model doesnt support AudioPlayer.
            if (!(flexa.Model is ISupportAudioPlayer))
            {
                hiddenIds.Add((int)FlexaEnums.FlexaInputsIDs.USB1_L); //USB1_L
                hiddenIds.Add((int)FlexaEnums.FlexaInputsIDs.USB1_R); //USB1_R
            }

            // The result is a deferred Where over the copied list; it runs each time the target
            // enumerates it, comparing each input ID against the captured hiddenIds.
            return _list_.Where(v => !hiddenIds.Contains(v.ID));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Binding.DoNothing;

            return (double)value - 18d;
        }

        #endregion

        #region Instancer
        private static class Instancer
        {
            internal static readonly InputsToVisibileInputsConverter _Instance = new InputsToVisibileInputsConverter();
        }
        #endregion
    }

   
}
