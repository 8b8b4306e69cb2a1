using DalroVio.Audio.Models.KDSPSeries;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.TemplateSelectors
{
    /// <summary>
    /// <see cref="InputRoutingViewTemplateSelector"/> is a <see cref="DataTemplateSelector"/> which selects the appropriate
    /// input routing view template according to its item type.
    /// </summary>
    public class InputRoutingViewTemplateSelector : DataTemplateSelector
    {
        #region Properties

        /// <summary>
        /// Gets the default instance of the <see cref="InputRoutingViewTemplateSelector"/> class.
        /// </summary>
        public static InputRoutingViewTemplateSelector Default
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
        private InputRoutingViewTemplateSelector()
            : base()
        {
        }

        #endregion

        #region Methods

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item skips both lookups and goes to the base selector.
            if (item != null)
            {
                // KDSPAmplifier items get their own view; every other non-null item shares the
                // generic routing view.
                if (item is KDSPAmplifier)
                {
                    return Application.Current.TryFindResource("DATA_KDSPInputRoutingView") as DataTemplate;
                }
                else
                {
                    return Application.Current.TryFindResource("DATA_InputRoutingView") as DataTemplate;
                }
            }

            return base.SelectTemplate(item, container);
        }

        #endregion

        #region Instancer

        /// <summary>
        /// The <see cref="Instancer"/> class holds the singleton instance of the <see cref="InputRoutingViewTemplateSelector"/> instance.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// The singleton instance of the underlying <see cref="InputRoutingViewTemplateSelector"/> instance.
            /// </summary>
            public static readonly InputRoutingViewTemplateSelector _Instance = new InputRoutingViewTemplateSelector();
        }

        #endregion
    }
}
