/*
 * Turns a multi-binding whose first value is a UI element inside a DesignerBox into a tuple that
 * pairs the box's current selection with extra data. The element is walked up to its nearest
 * DesignerBox, and the type of the second value decides the tuple's shape: a bool gives the
 * selection with every bound flag, and an int or double gives the selection with a preset number.
 * Any other input yields Binding.DoNothing, which leaves the target unchanged, and conversion back
 * always throws.
 */
using DalroVio.Audio.Entities.Presets;
using DalroVio.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Windows;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Armonia.DefaultSkin
{
    public class ContextMenuCheckedMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Holds the one shared converter that Default returns, so XAML can reuse it instead of
        /// building new ones.
        /// </summary>
        private static class Instancer
        {
            internal readonly static ContextMenuCheckedMultiConverter _Instance = new ContextMenuCheckedMultiConverter();
        }

        public static ContextMenuCheckedMultiConverter Default { get { return Instancer._Instance; } }

        #region cTor
        #endregion

        #region IMultiValueConverter
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values        != null
                    && values.Length >= 2
                    && values[0] is UIElement uielement)
            {
                var                  designerBox         = uielement.FindUp<DesignerBox>().FirstOrDefault();

                if (designerBox                          != null)
                {
                    if (values[1] is bool)
                    {
                        // Gathers every bool among the values, including values[1], and skips the
                        // element and any other non-bool values; for example [element, true,
                        // false] gives [true, false].
                        var                              flags          = values.OfType<bool>().ToList();

                        // In single selection mode SelectedItems is not used, and SelectedItem is
                        // wrapped in a one-element array instead, which holds null when nothing is
                        // selected.
                        var                              list                = designerBox.SelectionMode != SelectionMode.Single
                                                                                ? designerBox.SelectedItems
                                                                                : new[] { designerBox.SelectedItem };

                        return new Tuple<IList, List<bool>>(list, flags);
                    }
                    else if (values[1] is int || values[1] is double)
                    {
                        // A double is rounded to the nearest integer, with halves going to the
                        // even neighbour, so 2.5 gives 2 and 3.5 gives 4.
                        var preset = System.Convert.ToInt32(values[1]);

                        // Every value except Constants.CURRENT_PRESET is lowered by one, so 3
                        // becomes 2, while that constant passes through unchanged.
                        if (preset != Constants.CURRENT_PRESET)
                            preset--;

                        var list                 = designerBox.SelectionMode != SelectionMode.Single
                                                    ? designerBox.SelectedItems
                                                    : new[] { designerBox.SelectedItem };

                        return new Tuple<IList, int>(list, preset);
                    }
                }
            }

            return Binding.DoNothing;
        }
        #endregion

        #region IValueConverter
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
        #endregion
    } //clazz
} //ns
