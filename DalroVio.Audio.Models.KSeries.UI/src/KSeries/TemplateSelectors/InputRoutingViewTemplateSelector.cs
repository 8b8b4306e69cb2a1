/*
 * Picks the input routing view template for an amplifier. A KDSPAmplifier item gets
 * "DATA_KDSPInputRoutingView", and any other non-null item gets "DATA_InputRoutingView", both
 * looked up in application resources. A null item goes to the base selector. One shared instance
 * is exposed through Default.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.KDSPSeries;
using DalroVio.Audio.Models.KSeries;

namespace DalroVio.Audio.Models.KSeries.TemplateSelectors
{
    /// <summary>
    /// Template selector to properly show <see cref="KAmplifier"/> <see cref="InputRoutingView"/>.
    /// </summary>
    public class InputRoutingViewTemplateSelector : DataTemplateSelector
    {
        public static InputRoutingViewTemplateSelector Default { get { return Instancer._Instance; } }

        private InputRoutingViewTemplateSelector()
        {
        }

        ///////////////////////////////////////////////////////////////////////
        #region DataTemplateSelector Members

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item != null)
            {
                // The KDSP check must come first, because the general template below accepts every
                // non-null item.
                if (item is KDSPAmplifier)
                    return Application.Current?.TryFindResource("DATA_KDSPInputRoutingView") as DataTemplate;

                return Application.Current?.TryFindResource("DATA_InputRoutingView") as DataTemplate;
            }

            return base.SelectTemplate(item, container);
        }

        #endregion

        ///////////////////////////////////////////////////////////////////////
        #region Instancer class

        private static class Instancer
        {
            internal static readonly InputRoutingViewTemplateSelector _Instance = new InputRoutingViewTemplateSelector();
        }

        #endregion
    }
}
