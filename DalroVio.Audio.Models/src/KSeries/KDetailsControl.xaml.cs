/*
 * Builds the tab list for a K amplifier's details view whenever this control's data context
 * changes. Two fixed tabs, general details and scheme, come first; their controls take their
 * foreground from this control. Then one tab is added for each amplifier feature that
 * FeatureDetailsTemplateSelector has a template for, with a localized header and tooltip. The
 * finished list becomes the tab control's items source.
 */
namespace DalroVio.Audio.Models.KSeries
{
    using System.Collections.Generic;
    using System.Windows;
    using Armonia.Common;
    using Armonia.Common.Features.Localization;
    using Armonia.Common.Localization;
    using Armonia.Common.TemplateSelectors;
    using DalroVio.Audio.Common.Localization;
    using DalroVio.Windows.Extensions;

    /// <summary>
    /// Interaction logic for KDetailsControl.xaml
    /// </summary>
    public partial class KDetailsControl
    {
        #region Constructors/Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="KDetailsControl"/> class.
        /// </summary>
        public KDetailsControl()
        {
            InitializeComponent();
            // The tabs are built only in this handler, so they appear once a KAmplifier is set as
            // the data context.
            DataContextChanged += OnDataContextChanged;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called when the data context changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldKAmplifier = e.OldValue as KAmplifier;
            var kAmplifier = e.NewValue as KAmplifier;

            // Clearing happens whenever the old context was an amplifier. If the new context is
            // not a KAmplifier, the tab control is left empty.
            if (oldKAmplifier != null)
            {
                // If there was another KAmplifier before, reset the ItemsSource.
                tabControlMain.ItemsSource = null;
            }

            if (kAmplifier != null)
            {
                var items = new List<object>();
                // This one binding is shared by both fixed-tab controls, so their Foreground
                // follows this control's Foreground.
                var brushBinding = new System.Windows.Data.Binding(nameof(Foreground))
                {
                    Source = this
                };
                var tabItem = new System.Windows.Controls.TabItem();
                tabItem.SetBinding(FrameworkElement.DataContextProperty, kAmplifier);
                tabItem.SetLocalized<string>(System.Windows.Controls.TabItem.HeaderProperty, ((AudioCommonTextKeys)TextKeys.Instance).General.LocalizationSource,
                    ((AudioCommonTextKeys)TextKeys.Instance).General.Key);
                // f holds each fixed tab's content in turn before it is assigned to that tab.
                System.Windows.Controls.Control f;
                {
                    var control = new KGeneralDetailsControl();
                    control.SetBinding(ForegroundProperty, brushBinding);
                    f = control;
                }
                tabItem.Content = f;
                items.Add(tabItem);

                tabItem = new System.Windows.Controls.TabItem();
                tabItem.SetBinding(FrameworkElement.DataContextProperty, kAmplifier);
                tabItem.SetLocalized<string>(System.Windows.Controls.TabItem.HeaderProperty, ((AudioCommonTextKeys)TextKeys.Instance).Scheme.LocalizationSource,
                    ((AudioCommonTextKeys)TextKeys.Instance).Scheme.Key);
                {
                    var control = new KSchemeControl();
                    control.SetBinding(ForegroundProperty, brushBinding);
                    f = control;
                }
                tabItem.Content = f;
                items.Add(tabItem);

                // Feature tabs follow the two fixed tabs in the order that Features enumerates
                // them.
                foreach (var feature in kAmplifier.Features)
                {
                    // Features without a template get no tab. For example, three features with
                    // only one templated give three tabs in total.
                    if (FeatureDetailsTemplateSelector.HasDataTemplate(feature))
                    {
                        tabItem = new System.Windows.Controls.TabItem();
                        tabItem.SetBinding(FrameworkElement.DataContextProperty, feature);
                        // The header text is looked up with the feature's assembly name, its
                        // factory's table name and its Name-suffixed key. The tooltip below uses
                        // the same lookup with the Description suffix.
                        tabItem.SetLocalized<string>(System.Windows.Controls.TabItem.HeaderProperty, feature.GetType().Assembly.GetName().Name,
                            Helper.ExtractTableName(feature.Factory), Helper.ExtractKey(feature, Suffixes.Name));
                        tabItem.SetLocalized<string>(System.Windows.Controls.TabItem.ToolTipProperty,
                            feature.GetType().Assembly.GetName().Name, Helper.ExtractTableName(feature.Factory),
                            Helper.ExtractKey(feature, Suffixes.Description));
                        tabItem.SetBinding(System.Windows.Controls.TabItem.ContentProperty, feature);
                        // The content is bound to the feature itself and drawn through the
                        // selector, rather than built as a control like the fixed tabs.
                        tabItem.ContentTemplateSelector = FeatureDetailsTemplateSelector.Default;
                        items.Add(tabItem);
                    }
                }

                // The list is assigned only after all tabs are built.
                tabControlMain.ItemsSource = items;
            }
        }

        #endregion
    }
}
