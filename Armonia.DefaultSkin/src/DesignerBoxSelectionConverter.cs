/*
 * Finds the DesignerBox that encloses a UI element and returns a value derived from its selection.
 * When the parameter is a string and something is selected, the result is either the preset count
 * of the first selected entity's device family, if the parameter contains "presets", or a tuple of
 * the selection and the parameter as an int. Otherwise it is the plain selection. Input that is
 * not a UI element, or that has no DesignerBox above it, yields Binding.DoNothing.
 */
using DalroVio.Audio.Entities.Presets;
using DalroVio.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Entities;
using DalroVio.Windows;
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Armonia.DefaultSkin
{
    public class DesignerBoxSelectionConverter : IValueConverter
    {
        private static class Instancer
        {
            internal readonly static DesignerBoxSelectionConverter _Instance = new DesignerBoxSelectionConverter();
        }

        public static DesignerBoxSelectionConverter Default { get { return Instancer._Instance; } }

        #region IValueConverter
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not UIElement uielement)
                return Binding.DoNothing;

            var designerBox = uielement.FindUp<DesignerBox>().FirstOrDefault();

            if (designerBox != null
                    && parameter is string parameterString
                    && designerBox.SelectedItems.Count > 0)
            {

                //check the parameter string for additional arguments e.g. for a specific preset
                if(parameterString.Contains("presets"))
                {
                    // Only the first selected ContentControl counts, and selected items of other
                    // types are skipped; 0 is returned when there is none or when its content is
                    // not a RemoteableEntity.
                    var presetItem = designerBox.SelectedItems.OfType<ContentControl>().FirstOrDefault();

                    if (presetItem == null)
                        return 0;

                    if (!(presetItem.Content is RemoteableEntity entity))
                        return 0;

                    return entity.Model.DeviceFamily.GetMaxNumberOfPresets();
                }
                else
                {
                    // The parameter string is parsed as an integer, so "5" gives 5 while a
                    // non-numeric string such as "abc" makes Convert.ToInt32 throw
                    // FormatException.
                    var list = designerBox.SelectionMode != SelectionMode.Single
                        ? designerBox.SelectedItems
                        : new[] { designerBox.SelectedItem };

                    //if we have additional arguments like preset display etc ... include it in the tuple
                    return new Tuple<IList, int>(list, System.Convert.ToInt32(parameter));
                }
            }
            else if (designerBox != null)
            {
                // Reached when the parameter is not a string or nothing is selected; it returns
                // the bare selection without a tuple, and in single mode the array may hold null.
                return designerBox.SelectionMode != SelectionMode.Single
                       ? designerBox.SelectedItems
                       : new[] { designerBox.SelectedItem };
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot retrieve the source reference, given the designer box selection");
        }
        #endregion
    } //clazz
} //ns
