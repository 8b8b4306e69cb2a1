/*
 * Handles a Loaded event from the dictionary's markup by giving the sending control the "Blend"
 * visual style.
 */
using Syncfusion.Windows.Shared;
using System.Windows;

namespace DalroVio.Audio.Extensions.HealthPlus.Resources
{
    public partial class OverridingStyles : ResourceDictionary
    {
        void OnDateTimeEditLoaded(object sender, RoutedEventArgs e)
        {
            SkinStorage.SetVisualStyle(sender as DependencyObject, "Blend");
        }
    }
}
