/*
 * Declares a boolean CanUpdate attached property for any DependencyObject, with static accessors
 * over GetValue and SetValue.
 */
using System.Windows;

namespace DalroVio.Controls.AttachedProperties.Generic
{
    public class DynamicFrameworkElement
    {
        /// <summary>
        /// The metadata default is true, so elements that never set it report true and must opt out
        /// explicitly.
        /// </summary>
        public static readonly DependencyProperty CanUpdateProperty = DependencyProperty.RegisterAttached("CanUpdate", typeof(bool), typeof(DynamicFrameworkElement), new PropertyMetadata(true));

        public static bool GetCanUpdate(DependencyObject element) => (bool)element.GetValue(CanUpdateProperty);

        public static void SetCanUpdate(DependencyObject element, bool value) => element.SetValue(CanUpdateProperty, value);
    }
}
