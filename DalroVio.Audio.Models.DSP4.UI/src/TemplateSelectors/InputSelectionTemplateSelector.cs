/*
 * Chooses the data template for an input-selection value by looking up an application-level
 * resource by key. The XLR AES3 input has its own template, both Ethernet AES3 inputs share one
 * network template, and the analog input has another. Any other value, a missing or
 * non-DataTemplate resource, or no running application falls back to the base selector. A shared
 * instance is exposed through Default.
 */
using DalroVio.Audio.Common.DSP4;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.DSP4.UI.TemplateSelectors
{
    public class InputSelectionTemplateSelector : DataTemplateSelector
    {
        public static InputSelectionTemplateSelector Default
        {
            get { return Instancer._Instance; }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate selectedTemplate = null;

            if (item is InputChannelSelectionEnum)
            {
                var enu = (InputChannelSelectionEnum)item;

                switch (enu)
                {
                    case InputChannelSelectionEnum.Digital_XLR_AES3_IN:
                        // Application.Current is null outside a running WPF application, so the
                        // lookup gives null and the base selection is used.
                        selectedTemplate = Application.Current?.TryFindResource("DATA_InputSelection.XlrAes3") as DataTemplate;
                        break;
                    case InputChannelSelectionEnum.Ethernet1_AES3_IN:
                    case InputChannelSelectionEnum.Ethernet2_AES3_IN:
                        selectedTemplate = Application.Current?.TryFindResource("DATA_InputSelection.NetworkAes3") as DataTemplate;
                        break;
                    case InputChannelSelectionEnum.AnalogIn:
                        selectedTemplate = Application.Current?.TryFindResource("DATA_InputSelection.Analog") as DataTemplate;
                        break;
                }
            }

            // When no template was found, the choice is left to the base DataTemplateSelector.
            return selectedTemplate ?? base.SelectTemplate(item, container);
        }

        #region INSTANCER
        private static class Instancer
        {
            internal static readonly InputSelectionTemplateSelector _Instance;

            static Instancer()
            {
                _Instance = new InputSelectionTemplateSelector();
            }
        }
        #endregion
    }
}
