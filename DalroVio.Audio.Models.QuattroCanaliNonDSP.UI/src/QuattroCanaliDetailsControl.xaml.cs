using System.Collections.Specialized;
using System.Windows;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Entities.Features;
using DalroVio.Controls.Decorators;
using System.Linq;
using System.Collections;
using DalroVio.Windows.Extensions;
using System.Windows.Controls;
using System.Windows.Data;
using Armonia.Common.Features.Localization;
using Armonia.Common.TemplateSelectors;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI
{
    /// <summary>
    /// Interaction logic for QuattroCanaliNonDSPDetailsControl.xaml
    /// </summary>
    public partial class QuattroCanaliNonDSPDetailsControl : RemoteableEntityDetailsControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuattroCanaliNonDSPDetailsControl"/> class.
        /// </summary>
        public QuattroCanaliNonDSPDetailsControl()
        {
            InitializeComponent();
            // Feature tabs follow the data context, so the subscription must be moved along with
            // it.
            DataContextChanged += OnDataContextChanged;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Called when [data context changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribe from the old amplifier and drop its tabs before wiring the new one.
            // Otherwise the old collection keeps calling this control and its tabs stay next to
            // the new ones.
            IFeatureable oldValue = e.OldValue as IFeatureable;
            if (oldValue != null)
            {
                oldValue.Features.CollectionChanged -= OnFeaturesCollectionChanged;
                RemoveFeatureTabs(oldValue.Features);
            }

            IFeatureable newValue = e.NewValue as IFeatureable;
            if (newValue != null)
            {
                newValue.Features.CollectionChanged += OnFeaturesCollectionChanged;
                AddFeatureTabs(newValue.Features);
            }
        }

        #endregion

        #region UI Logic

        /// <summary>
        /// Removes the feature tabs.
        /// </summary>
        /// <param name="features">The features.</param>
        private void RemoveFeatureTabs(IEnumerable features)
        {
            // Iterate backwards so RemoveAt does not shift the indices still to be visited.
            for (int i = tabControlMain.Items.Count - 1; i >= 0; i--)
            {
                TabItem fTab = tabControlMain.Items[i] as TabItem;
                // Only tabs whose Content is one of the given features, compared by reference, are
                // removed; every other tab stays.
                if (fTab != null &&
                    features.Cast<object>()
                        .Any(f => f == fTab.Content))
                {
                    tabControlMain.Items.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Adds the feature tabs.
        /// </summary>
        /// <param name="features">The features.</param>
        private void AddFeatureTabs(IEnumerable features)
        {
            // Features without a details template get no tab.
            foreach (Feature feature in features.OfType<Feature>().Where(FeatureDetailsTemplateSelector.HasDataTemplate))
            {
                TabItem tabItem = new TabItem();
                tabItem.SetBinding(DataContextProperty, new Binding { Source = feature });
                // Header and tooltip are localized from the feature's assembly name, its factory's
                // table name, and a key with the Name or Description suffix.
                tabItem.SetLocalized<string>(TabItem.HeaderProperty,
                    feature.GetType().Assembly.GetName().Name,
                    feature.Factory.ExtractTableName(),
                    feature.ExtractKey(Suffixes.Name));
                tabItem.SetLocalized<string>(ToolTipProperty,
                    feature.GetType().Assembly.GetName().Name,
                    feature.Factory.ExtractTableName(),
                    feature.ExtractKey(Suffixes.Description));
                tabItem.SetBinding(ContentProperty, new Binding { Source = feature });
                tabItem.ContentTemplateSelector = FeatureDetailsTemplateSelector.Default;
                tabControlMain.Items.Add(tabItem);
            }
        }

        /// <summary>
        /// Called when [features collection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnFeaturesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removals run before additions, so a Replace or Move ends with one tab per affected
            // feature. A Reset carries neither list, so all feature tabs are rebuilt from the collection.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                RemoveFeatureTabs(tabControlMain.Items.OfType<TabItem>().Select(t => t.Content).OfType<Feature>().ToList());
                AddFeatureTabs((IEnumerable)sender);
                return;
            }

            if (e.OldItems != null)
            {
                RemoveFeatureTabs(e.OldItems);
            }

            if (e.NewItems != null)
            {
                AddFeatureTabs(e.NewItems);
            }
        }

        #endregion
    }
}
