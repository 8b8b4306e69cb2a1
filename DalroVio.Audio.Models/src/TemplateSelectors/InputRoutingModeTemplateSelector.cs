using DalroVio.Audio.Models.KSeries;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.TemplateSelectors
{
    /// <summary>
    /// <see cref="InputRoutingModeTemplateSelector"/> is a <see cref="DataTemplateSelector"/> which selects the appropriate
    /// input routing mode template according to its item type.
    /// </summary>
    public class InputRoutingModeTemplateSelector : DataTemplateSelector
    {
        #region Properties

        /// <summary>
        /// Gets the default instance of the <see cref="InputRoutingModeTemplateSelector"/> class.
        /// </summary>
        public static InputRoutingModeTemplateSelector Default
        {
            // The nested Instancer class delays creating the single instance until Default is
            // first read.
            get { return Instancer._Instance; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The private constructor leaves Default as the only way to get an instance.
        /// </summary>
        private InputRoutingModeTemplateSelector()
            : base()
        {
        }

        #endregion

        #region Methods

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;

            // Anything that is not an InputRoutingMode gets no template here and goes straight to
            // the base selector.
            if (item is InputRoutingMode)
            {
                InputRoutingMode mode = (InputRoutingMode)item;

                switch (mode)
                {
                    case InputRoutingMode.RearAnalog:
                    // Rear and front analog modes share one analog template.
                    case InputRoutingMode.FrontHiROAnalog:
                        template = Application.Current.TryFindResource("DATA_InputRoutingMode.Analog") as DataTemplate;
                        break;
                    // Both AES3 modes, front and rear, use the resource keyed
                    // "DATA_InputRoutingMode.RearAES3".
                    case InputRoutingMode.FrontAES3:
                    case InputRoutingMode.RearAES3:
                        template = Application.Current.TryFindResource("DATA_InputRoutingMode.RearAES3") as DataTemplate;
                        break;
                    // All four network transports share one network template.
                    case InputRoutingMode.NetMDL:
                    case InputRoutingMode.NetViDi:
                    case InputRoutingMode.NetCobranet:
                    case InputRoutingMode.NetDante:
                        template = Application.Current.TryFindResource("DATA_InputRoutingMode.Network") as DataTemplate;
                        break;
                }
            }

            // A mode with no case, or a resource key that is not found, leaves template null and
            // falls back to the base selection.
            return template ?? base.SelectTemplate(item, container);
        }

        #endregion

        #region Instancer

        /// <summary>
        /// The <see cref="Instancer"/> class holds the singleton instance of the <see cref="InputRoutingModeTemplateSelector"/> instance.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// The singleton instance of the underlying <see cref="InputRoutingModeTemplateSelector"/> instance.
            /// </summary>
            public static readonly InputRoutingModeTemplateSelector _Instance = new InputRoutingModeTemplateSelector();
        }

        #endregion
    }
}
