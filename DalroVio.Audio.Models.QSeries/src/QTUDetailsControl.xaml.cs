/*
 * Builds the tab pages of a details view whenever its data context becomes a QTUAmplifier. The
 * first tab always shows general details. One more tab follows for each feature that
 * FeatureDetailsTemplateSelector can render, in the order Features yields them. Switching away
 * from an amplifier clears the tabs. A data context of any other type leaves the tab control
 * empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Armonia.Common.Features.Localization;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Features;
using DalroVio.Windows.Extensions;
using System.Collections.Generic;
using Armonia.Common.TemplateSelectors;
using Helper = Armonia.Common.Features.Localization.Helper;

namespace DalroVio.Audio.Models.QSeries
{
    public partial class QTUDetailsControl : RemoteableEntityDetailsControl
    {
        #region Constructors and destructors

        public QTUDetailsControl()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }
        #endregion

        #region Event handlers

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Clearing ItemsSource drops the previous amplifier's tabs before any new ones are
            // built.
            if (e.OldValue is QTUAmplifier oldAmplifier)
            {
                this.tabControlMain.ItemsSource = null;
            }

            if (e.NewValue is QTUAmplifier newAmplifier)
            {
                var tabs = new List<object>();

                // Binds to this control's Foreground, so the general page follows it when it
                // changes.
                var bindingForeground = new Binding("Foreground")
                {
                    Source = this
                };

                var tabItem = new TabItem();
                tabItem.SetBinding(FrameworkElement.DataContextProperty, newAmplifier, null, null, null, BindingMode.Default);
                tabItem.SetLocalized(HeaderedContentControl.HeaderProperty, AudioCommonTextKeys.General);
                var generalControl = new QGeneralDetailsControl();
                generalControl.SetBinding(Control.ForegroundProperty, bindingForeground);
                tabItem.Content = generalControl;
                tabs.Add(tabItem);

                foreach (var feature in newAmplifier.Features)
                {
                    var featureDetailsTemplateSelector = FeatureDetailsTemplateSelector.Default;
                    // Features without a matching data template get no tab at all.
                    if (FeatureDetailsTemplateSelector.HasDataTemplate(feature))
                    {
                        tabItem = new TabItem();
                        tabItem.SetBinding(FrameworkElement.DataContextProperty, feature, null, null, null, BindingMode.Default);
                        // The feature's assembly name, the table name taken from its factory and a
                        // key built from the feature locate the localized text. Header and tooltip
                        // differ only in suffix: Name for the header, Description for the tooltip.
                        var name = feature.GetType().Assembly.GetName().Name;
                        tabItem.SetLocalized(HeaderedContentControl.HeaderProperty, name, Helper.ExtractTableName(feature.Factory), Helper.ExtractKey(feature, Suffixes.Name));
                        tabItem.SetLocalized(FrameworkElement.ToolTipProperty, name, Helper.ExtractTableName(feature.Factory), Helper.ExtractKey(feature, Suffixes.Description));
                        // The feature becomes the content, and the template selector on the next
                        // line picks how it is drawn.
                        tabItem.SetBinding(ContentControl.ContentProperty, feature, null, null, null, BindingMode.Default);
                        tabItem.ContentTemplateSelector = featureDetailsTemplateSelector;
                        tabs.Add(tabItem);
                    }
                }

                // The list is assigned once, after every tab has been built.
                this.tabControlMain.ItemsSource = tabs;

            }
        }
        #endregion
    }
}
