/*
 * Picks the equalizer data template for an item by checking whether the model of the item's root
 * entity supports a user EQ. One shared instance is created lazily on first access, and templates
 * are looked up from the container's resources by key.
 */
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Entities;
using DalroVio.Windows.Extensions;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.TemplateSelectors
{
    public class InputEQTemplateSelector : DataTemplateSelector
    {
        private static InputEQTemplateSelector m_istance;
        public static InputEQTemplateSelector Istance => m_istance ?? (m_istance = new InputEQTemplateSelector());

        private InputEQTemplateSelector() { }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var input = item as IBlock;

            // An item that is not an IBlock, or that has no root entity or model, gets null, so no
            // template is chosen here.
            if (input == null || input.RootEntity == null || input.RootEntity.Model == null)
                return null;

            return container.TryFindResource<DataTemplate>(((input.RootEntity.Model) is Interfaces.ISupportUserEQ) ? "DATA_USER_EQ" : "DATA_ADVANCED_EQ", true);
        }
    }
}
