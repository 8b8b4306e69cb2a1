/*
 * Picks the EQ data template for a block from its root entity's model: the user EQ template when
 * the model implements ISupportUserEQ, otherwise the advanced EQ template.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Flexa.Selectors
{
    public class InputEQTemplateSelector : DataTemplateSelector
    {
        private static InputEQTemplateSelector m_istance;

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static InputEQTemplateSelector Istance => m_istance ?? (m_istance = new InputEQTemplateSelector());

        private InputEQTemplateSelector()
        {
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Returns null when the item is not an IBlock or has no root entity or no model.
            return (item as IBlock)?.RootEntity?.Model == null 
                ? null 
                : container.TryFindResource<DataTemplate>(
                    (item as IBlock)?.RootEntity?.Model is ISupportUserEQ
                        ? "DATA_USER_EQ"
                        : "DATA_ADVANCED_EQ",
                    true);
        }
    }
}
