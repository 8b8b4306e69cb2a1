/*
 * Builds a LayoutData for a view model, keyed by the id of the entity that owns the model's main
 * parent block. The path goes from the view model to its Model, as an IBlock, then
 * GetMainParentBlock, then that block's Parent entity. The key and settings come from an array
 * passed as the converter parameter. Any missing link along the way, or an incomplete parameter
 * array, gives Binding.DoNothing.
 */
using System;
using System.Windows.Data;
using DalroVio.Controls.Layout;
using DalroVio.Audio.Common.ViewModels;

namespace DalroVio.Audio.Common.Components.Converters
{
    public class DataContextToLayoutDataConverter: IValueConverter
    {
        #region Instance definition
        private static class Instancer
        {
            internal static readonly DataContextToLayoutDataConverter _Instance = new DataContextToLayoutDataConverter();
        }

        public static DataContextToLayoutDataConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string id = string.Empty;
            LayoutSettings ls = null;
            bool? applyToTypeDescendants = null;
            bool? keepPrecedentProperties = null;

            // A null value passes this cast and is caught below. A value that is not a
            // BaseViewModel makes the cast throw, as do the later casts of Model, the main block
            // and Parent.
            BaseViewModel vm = (BaseViewModel)value;
            if (vm == null || vm.Model == null) return Binding.DoNothing;

            DalroVio.Entities.IMainBlock pb = ((DalroVio.Entities.IBlock)(object)vm.Model).GetMainParentBlock();
            if (pb == null) return Binding.DoNothing;

            DalroVio.Entities.IEntity parentEntity = (DalroVio.Entities.IEntity)((DalroVio.Entities.IComponentContainer)pb).Parent;
            if (parentEntity == null) return Binding.DoNothing;

            // Argument check.
            System.Array parameters = parameter as System.Array;
            // Expected layout of the array: id suffix string, LayoutSettings,
            // applyToTypeDescendants bool, keepPrecedentProperties bool. With fewer than four
            // entries, the check below fails.
            if (parameters == null || parameters.Length == 0) return Binding.DoNothing;

            // A non-string first entry appends null, which leaves id empty.
            id += parameters.GetValue(0) as string;
            if (parameters.Length >= 2)
            {
                ls = parameters.GetValue(1) as LayoutSettings;
            }
            if (parameters.Length >= 3)
            {
                applyToTypeDescendants = parameters.GetValue(2) as bool?;
            }
            if (parameters.Length >= 4)
            {
                keepPrecedentProperties = parameters.GetValue(3) as bool?;
            }

            if (ls != null && applyToTypeDescendants.HasValue && keepPrecedentProperties.HasValue)
            {
                // The key is the parent entity's Id followed by the suffix. For example, Id "E1"
                // and suffix "Eq" give "E1Eq".
                return new LayoutData(parentEntity.Id + id, ls, applyToTypeDescendants.Value, keepPrecedentProperties.Value, parentEntity);
            }
            else
            {
                return Binding.DoNothing;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This conversion is not supported.
            throw new NotSupportedException("Cannot convert back from LayoutData to Guid");
        }

        #endregion
    }
}
