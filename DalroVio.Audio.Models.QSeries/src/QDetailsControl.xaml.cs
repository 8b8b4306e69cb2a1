/*
 * Builds the tabs of the details view for a QAmplifier whenever the control's data context
 * changes. The first tab shows the general details control for the amplifier. One more tab follows
 * for each feature that the feature template selector can display, each with a localized header
 * and tooltip. The tab list is rebuilt from scratch on each change and assigned as the tab
 * control's items source.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Entities.Features;
using DalroVio.Windows.Extensions;
using Armonia.Common.Features.Localization;
using Armonia.Common.TemplateSelectors;
using Helper = Armonia.Common.Features.Localization.Helper;

namespace DalroVio.Audio.Models.QSeries
{
    /// <summary>
    /// Logica di interazione per QDetailsControl.xaml
    /// </summary>
    public partial class QDetailsControl : RemoteableEntityDetailsControl
    {
        public QDetailsControl()
        {
            InitializeComponent();

            // Tabs are built only in this handler, so they exist only after a QAmplifier becomes
            // the data context.
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            QAmplifier oldAmplifier = e.OldValue as QAmplifier;
            QAmplifier newAmplifier = e.NewValue as QAmplifier;

            if (oldAmplifier != null)
            {
                // Leaving a QAmplifier clears the old tabs before any early return, so a
                // non-amplifier context never keeps stale amplifier tabs.
                tabControlMain.ItemsSource = null;
            }

            if (newAmplifier == null)
            {
                return;
            }

            List<object> controls = new List<object>();
            // The general control's foreground follows this control's foreground through a binding
            // instead of a copied value.
            Binding foreground = new Binding("Foreground") { Source = this };

            // NOTE: control0
            TabItem tabItem0 = new TabItem();

            tabItem0.SetBinding(DataContextProperty, newAmplifier);
            tabItem0.SetLocalized(HeaderedContentControl.HeaderProperty, AudioCommonTextKeys.General);

            Control control0 = new QGeneralDetailsControl();

            control0.SetBinding(ForegroundProperty, foreground);
            tabItem0.Content = control0;
            controls.Add(tabItem0);

            // NOTE: controlN
            foreach (Feature feature in newAmplifier.Features)
            {
                // Features without a details template get no tab, so the tab count is one plus the
                // number of displayable features.
                if (FeatureDetailsTemplateSelector.HasDataTemplate(feature))
                {
                    TabItem tabItemN = new TabItem();

                    tabItemN.SetBinding(DataContextProperty, feature);
                    // Header and tooltip text are looked up by the feature's assembly name, a
                    // table name taken from its factory and a key with the Name or Description
                    // suffix.
                    tabItemN.SetLocalized(
                        HeaderedContentControl.HeaderProperty,
                        feature.GetType().Assembly.GetName().Name,
                        Helper.ExtractTableName(feature.Factory),
                        Helper.ExtractKey(feature, Suffixes.Name));
                    tabItemN.SetLocalized(
                        ToolTipProperty,
                        feature.GetType().Assembly.GetName().Name,
                        Helper.ExtractTableName(feature.Factory),
                        Helper.ExtractKey(feature, Suffixes.Description));
                    tabItemN.SetBinding(ContentControl.ContentProperty, feature);
                    tabItemN.ContentTemplateSelector = FeatureDetailsTemplateSelector.Default;
                    controls.Add(tabItemN);
                }
            }

            tabControlMain.ItemsSource = controls;
        }
    }
}
