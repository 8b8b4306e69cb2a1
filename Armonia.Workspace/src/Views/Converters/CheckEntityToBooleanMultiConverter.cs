/*
 * Decides whether a remoteable entity agrees with a remote entity wrapper by comparing their
 * models. values[0] must be the RemoteableEntity and values[1] the RemoteEntityWrapper. If either
 * input has another type, or the entity is linked, the result is true; otherwise it is true only
 * when both models exist and are equal.
 */
using System;
using System.Globalization;
using DalroVio.Audio.Entities;
using DalroVio.Entities;

namespace Armonia.Workspace.Views.Converters
{
    internal class CheckEntityToBooleanMultiConverter
        : System.Windows.Data.IMultiValueConverter
    {
        public static CheckEntityToBooleanMultiConverter Default { get { return Instancer._Instance; } }

        private CheckEntityToBooleanMultiConverter() { }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var remoteEntityWrapper = values[1] as RemoteEntityWrapper;
            var remoteableEntity = values[0] as RemoteableEntity;

            // Inputs that are missing or of the wrong type count as a match, and so does a linked
            // entity, whose model is not compared.
            if (remoteEntityWrapper == null || remoteableEntity == null || remoteableEntity.IsLinked) return true;

            // A missing model on either side counts as a mismatch.
            if (remoteEntityWrapper.Model == null || remoteableEntity.Model == null) return false;

            return remoteEntityWrapper.Model.Equals(remoteableEntity.Model);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        private static class Instancer
        {
            internal static readonly CheckEntityToBooleanMultiConverter _Instance = new CheckEntityToBooleanMultiConverter();
        }
    }
}
