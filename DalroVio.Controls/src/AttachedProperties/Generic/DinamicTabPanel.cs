using System.Windows;


namespace DalroVio.Controls.AttachedProperties.Generic
{
    /// <summary>
    /// Attached flag of the items of a tab control whose content is laid out again on demand: each
    /// change of ToggleForceUpdateUI (the value itself means nothing) has the element measured and
    /// arranged again. Armonia.UI.Views's project properties window toggles it on every tab when the selected
    /// tab changes.
    /// </summary>
    public static class DinamicTabPanel
    {
        public static readonly DependencyProperty ToggleForceUpdateUIProperty =
            DependencyProperty.RegisterAttached("ToggleForceUpdateUI", typeof(bool), typeof(DinamicTabPanel), new PropertyMetadata(false, OnToggleForceUpdateUIChanged));

        public static void SetToggleForceUpdateUI(DependencyObject element, bool value)
        {
            element.SetValue(ToggleForceUpdateUIProperty, value);
        }

        public static bool GetToggleForceUpdateUI(DependencyObject element)
        {
            return (bool)element.GetValue(ToggleForceUpdateUIProperty);
        }

        private static void OnToggleForceUpdateUIChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as System.Windows.UIElement;
            if (element != null)
            {
                element.InvalidateMeasure();
                element.InvalidateArrange();
            }
        }
    }
}
