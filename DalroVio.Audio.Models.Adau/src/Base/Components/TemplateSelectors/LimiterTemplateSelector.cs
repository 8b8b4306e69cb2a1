/*
 * Picks a WPF data template for an item from application resources keyed by its runtime type,
 * falling back to the default selector.
 */
using System;
using DalroVio.Audio.Models.Adau;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.Base.Components.TemplateSelectors
{
    public class LimiterTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            Type modelType = typeof(AdauBasedChannel);
            DataTemplate dataTemplate;

            Type type = item.GetType();
            // The lookup retries with each base type and stops after the first type outside the
            // AdauBasedChannel hierarchy, so that type's key is still tried once; any other item
            // type is looked up only once.
            while ((dataTemplate = Application.Current?.TryFindResource($"DATA_{type}") as DataTemplate) == null && modelType.IsAssignableFrom(type))
                type = type.BaseType;
            return dataTemplate ?? base.SelectTemplate(item, container);
        }
    }
}
