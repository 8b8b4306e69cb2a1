/*
 * Chooses a data template for InputRoutingMode values by looking up application-level resources,
 * with several modes sharing one template. The constructor is private, so the shared instance
 * exposed through Default is the only one.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KSeries.TemplateSelectors
{
    public class InputRoutingModeTemplateSelector : DataTemplateSelector
    {
        private static class Instancer
        {
            /// <summary>
            /// The instance lives in a nested static class, so it is created by that class's static
            /// initialization rather than the outer type's.
            /// </summary>
            internal static readonly InputRoutingModeTemplateSelector _Instance = new InputRoutingModeTemplateSelector();
        }

        public static InputRoutingModeTemplateSelector Default
        {
            get { return Instancer._Instance; }
        }
        private InputRoutingModeTemplateSelector()
        {
        }
        /// <summary>
        /// Auto uses the same template as Analog, both AES3 inputs share one template, and all four
        /// network modes share another. The choice falls to the base selector in several cases: the
        /// item is not an InputRoutingMode, its value is not listed, there is no
        /// Application.Current, or the resource is missing or not a DataTemplate.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;
            if (item is InputRoutingMode)
            {
                var mode = (InputRoutingMode)item;
                switch (mode)
                {
                    case InputRoutingMode.Auto:
                    case InputRoutingMode.Analog:
                        {
                            template = Application.Current?.TryFindResource("DATA_InputRoutingMode.Analog") as DataTemplate;
                            break;
                        }
                    case InputRoutingMode.Aes3_1:
                    case InputRoutingMode.Aes3_2:
                        {
                            template = Application.Current?.TryFindResource("DATA_InputRoutingMode.RearAES3") as DataTemplate;
                            break;
                        }
                    case InputRoutingMode.Network:
                    case InputRoutingMode.Network_SBD_1:
                    case InputRoutingMode.Network_SBD_2:
                    case InputRoutingMode.Network_SBL:
                        {
                            template = Application.Current?.TryFindResource("DATA_InputRoutingMode.Network") as DataTemplate;
                            break;
                        }
                }
            }
            return template ?? base.SelectTemplate(item, container);
        }
    }
}
