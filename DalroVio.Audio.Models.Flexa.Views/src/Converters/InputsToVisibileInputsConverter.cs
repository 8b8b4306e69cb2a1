/*
 * Removes the signal generator's matrix input from a collection of signal inputs shown in the
 * view. The Flexa device is taken from the first input whose root entity is a Flexa. That device
 * supplies the generator input, and inputs with that ID are left out.
 */
using DalroVio.Audio.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class InputsToVisibileInputsConverter : IValueConverter
    {
        public static InputsToVisibileInputsConverter Default { get { return Instancer._Instance; } }

        private static class Instancer
        {
            internal static readonly InputsToVisibileInputsConverter _Instance = new InputsToVisibileInputsConverter();
        }

        private InputsToVisibileInputsConverter() {}

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var inputs = value as IEnumerable<ISignalInput>;
            if (inputs == null)
                return Binding.DoNothing;

            // The sequence is copied once, so the source is enumerated only here and the returned
            // query works on the copy.
            var inputsList = inputs.ToList();
            if (!inputsList.Any())
                return Binding.DoNothing;

            // Inputs from several root entities can be mixed. The first Flexa found supplies the
            // generator, and inputs from other entities stay unless their ID matches it.
            DalroVio.Audio.Models.Flexa.Flexa flexa = inputsList.Select(s => s.RootEntity).OfType<DalroVio.Audio.Models.Flexa.Flexa>().FirstOrDefault();
            if (flexa == null)
                return Binding.DoNothing; // Binding to inputs from external Entity

            List<int> hiddenIds = new List<int>();
            // With no generator input the hidden list stays empty and every input is returned.
            IMatrixSignalInput signalGeneratorInput = flexa.GetSignalGeneratorMatrixSignalInput();

            if (signalGeneratorInput != null)
                hiddenIds.Add(signalGeneratorInput.ID);

            // The result is a deferred query over the copied list, re-evaluated each time the view
            // enumerates it.
            return inputsList.Where(v => !hiddenIds.Contains(v.ID));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
                return (double)value - 18;

            return Binding.DoNothing;
        }
    }
}
