/*
 * Shows an entity's details in a tab control that holds fixed equalizer tabs plus one tab for each
 * feature of the data context that has a details template. When the data context changes, the
 * handler on the old context's Features collection is removed along with its tabs, and the new
 * context's features get tabs and a handler. Later changes to that collection add or remove
 * matching tabs, and a Reset rebuilds them. Three routed commands, bound in the constructor,
 * select the input, pre-output or output EQ tab.
 */
using Armonia.Common;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Features;
using DalroVio.Extensions;
using DalroVio.Windows.Extensions;
using Caliburn.Micro;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Audio.Models.DSP4.UI
{
    public partial class DSP4DetailsControl : Audio.Controls.RemoteableEntityDetailsControl
    {
        /// <summary>
        /// Other elements raise these commands to bring an EQ tab forward. The bindings added in
        /// the constructor connect each command to its handler, so a command acts only when it
        /// routes through this control.
        /// </summary>
        public static readonly RoutedUICommand ShowInputEq = new RoutedUICommand("Show input EQ",
            "ShowInputEQ",
            typeof(UserControl));

        public static readonly RoutedUICommand ShowPreOutputEq = new RoutedUICommand("Show pre-output EQ",
            "ShowPreOutputEQ",
            typeof(UserControl));

        public static readonly RoutedUICommand ShowOutputEq = new RoutedUICommand("Show output EQ",
            "ShowOutputEQ",
            typeof(UserControl));

        public DSP4DetailsControl()
        {
            InitializeComponent();

            CommandBindings.Add(new CommandBinding(ShowInputEq, OnShowInputEqExecuted));
            CommandBindings.Add(new CommandBinding(ShowPreOutputEq, OnShowPreOutputEqExecuted));
            CommandBindings.Add(new CommandBinding(ShowOutputEq, OnShowOutputEqExecuted));

            // Feature tabs follow the data context, so they are built when the context is set, not
            // here.
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The old handler is removed first. Otherwise changes in a collection that is no
            // longer shown would still add and remove tabs here.
            if (e.OldValue is IFeatureable oldFeatureable)
            {
                oldFeatureable.Features.CollectionChanged -= OnFeaturesCollectionChanged;
                RemoveFeatureTabs(oldFeatureable.Features);
            }

            if (e.NewValue is IFeatureable newFeatureable)
            {
                newFeatureable.Features.CollectionChanged += OnFeaturesCollectionChanged;
                AddFeatureTabs(newFeatureable.Features);
            }
        }

        private void RemoveFeatureTabs(IEnumerable features)
        {
            Execute.OnUIThread(() =>
            {
                // Walks backwards so that RemoveAt does not shift the indices of items not yet
                // checked. A tab is removed when its content is the same object as a listed
                // feature (reference comparison), and all other tabs stay.
                for (int i = tabControlMain.Items.Count - 1; i >= 0; i--)
                {
                    if (tabControlMain.Items[i] is TabItem tabItem && features.Cast<object>().Any(f => f == tabItem.Content))
                    {
                        tabControlMain.Items.RemoveAt(i);
                    }
                }
            });
        }

        /// <summary>
        /// Only features that have a details template get a tab. Like the removal, it is
        /// marshalled to the UI thread.
        /// </summary>
        private void AddFeatureTabs(IEnumerable features)
        {
            Execute.OnUIThread(() =>
            {
            foreach (Feature feature in features.OfType<Feature>().Where(Armonia.Common.TemplateSelectors.FeatureDetailsTemplateSelector.HasDataTemplate))
            {
                TabItem tab = new TabItem();
                // The feature is both the tab's data context and its content. The header and
                // tooltip are localized from the feature's assembly, using a table taken from its
                // factory and keys with the Name and Description suffixes.
                tab.SetBinding(DataContextProperty, feature);
                tab.SetLocalized<string>(TabItem.HeaderProperty,
                    feature.GetType().Assembly.GetName().Name,
                    Armonia.Common.Features.Localization.Helper.ExtractTableName(feature.Factory),
                    Armonia.Common.Features.Localization.Helper.ExtractKey(feature, Armonia.Common.Features.Localization.Suffixes.Name));
                tab.SetLocalized<string>(ToolTipProperty,
                    feature.GetType().Assembly.GetName().Name,
                    Armonia.Common.Features.Localization.Helper.ExtractTableName(feature.Factory),
                    Armonia.Common.Features.Localization.Helper.ExtractKey(feature, Armonia.Common.Features.Localization.Suffixes.Description));
                tab.SetBinding(ContentProperty, feature);
                // The selector picks the feature's details template for the tab content.
                tab.ContentTemplateSelector = Armonia.Common.TemplateSelectors.FeatureDetailsTemplateSelector.Default;
                tabControlMain.Items.Add(tab);
            }
            });
        }

        /// <summary>
        /// A Reset notification carries no OldItems or NewItems, so all feature tabs are rebuilt from the collection.
        /// </summary>
        private void OnFeaturesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Takes a list of the features currently shown as tab content, since after a Reset
                // the collection may no longer hold the old set. The sender, which is the changed
                // collection, then supplies the new tabs.
                RemoveFeatureTabs(tabControlMain.Items.OfType<TabItem>().Select(t => t.Content).OfType<Feature>().ToList());
                AddFeatureTabs((IEnumerable)sender);
                return;
            }

            // A Replace or Move carries both lists, so removal runs before adding. For a Move, the
            // same feature's tab is removed and then appended again at the end.
            if (e.OldItems != null)
            {
                RemoveFeatureTabs(e.OldItems);
            }

            if (e.NewItems != null)
            {
                AddFeatureTabs(e.NewItems);
            }
        }

        private void OnShowInputEqExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            tabControlMain.SelectedItem = inputEqTab;
        }

        private void OnShowPreOutputEqExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            tabControlMain.SelectedItem = preOutputEqTab;
        }

        /// <summary>
        /// The command parameter is an optional sub-tab index. A non-numeric, out-of-range
        /// or null parameter still switches to the output EQ tab, but leaves the inner tab unchanged.
        /// </summary>
        private void OnShowOutputEqExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (outputEqTab.Content is OutputEqualizersControl control)
            {
                // For example, parameter "1" with three inner tabs selects the second one. The
                // inner tab is set before the outer tab is switched.
                if (int.TryParse(e.Parameter?.ToString(), out int index))
                {
                    if (control.outputEqualizersTab.Items.Count > index)
                    {
                        control.outputEqualizersTab.SelectedItem = control.outputEqualizersTab.Items[index];
                    }
                }
            }

            tabControlMain.SelectedItem = outputEqTab;
        }
    }
}
