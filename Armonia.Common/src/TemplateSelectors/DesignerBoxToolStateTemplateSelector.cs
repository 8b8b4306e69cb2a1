/*
 * Picks a template for DesignerBoxToolState items by asking DesignerBoxHelper for the resource key
 * and looking it up from the container. Other items, or a key with no resource, fall through to
 * the base selector, which returns null.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Windows.Extensions;

namespace Armonia.Common.TemplateSelectors
{
    public class DesignerBoxToolStateTemplateSelector : DataTemplateSelector
    {
        private sealed class Instancer
        {
            /// <summary>
            /// One shared instance, built once by the nested type's static initializer, serves
            /// every user of Default.
            /// </summary>
            internal static readonly DesignerBoxToolStateTemplateSelector _Instance = new DesignerBoxToolStateTemplateSelector();
        }
        public static DesignerBoxToolStateTemplateSelector Default
        {
            get { return Instancer._Instance; }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DesignerBoxToolState toolState = item as DesignerBoxToolState;
            DataTemplate template = null;
            if (toolState != null)
            {
                template = container.TryFindResource<DataTemplate>(DesignerBoxHelper.ExtractDefaultDataTemplateKey(toolState)); 
            }
            return template ?? base.SelectTemplate(item, container);
        }
    }
}
