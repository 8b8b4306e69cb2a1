/*
 * Builds the details view's tab set each time its DataContext becomes a KDSPAmplifier. The tabs
 * are General, Scheme, Input EQ, Output EQ, one tab for each amplifier feature that has a details
 * template, and GPOs, and they are assigned to tabControlMain. Each EQ tab holds a nested tab
 * control with one tab per KDSPChannel of the first module. The two EQ tab fields keep references
 * to those outer tabs so the routed commands bound in the constructor can bring them forward and
 * pick a channel. Child controls bind Foreground and Background to this control, so they follow
 * its colours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using Armonia.Common.Features.Localization;
using Armonia.Common.Localization;
using Armonia.Common.TemplateSelectors;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Models.Converters;
using DalroVio.Audio.Windows;
using DalroVio.Controls.Converters;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Markup;
using DalroVio.Windows.Markup.Localization;

namespace DalroVio.Audio.Models.KDSPSeries {
  /// <summary>
  /// Interaction logic for KDSPDetailsControl.xaml
  /// </summary>
  public partial class KDSPDetailsControl : RemoteableEntityDetailsControl {

    #region Public Properties

    /// <summary>
    /// Selects the outer Output EQ tab, and also the inner channel tab when the parameter parses as
    /// a non-negative index below the inner tab count.
    /// </summary>
    public static readonly RoutedUICommand ShowOutputEq = new RoutedUICommand("Show output EQ", "ShowOutputEQ", typeof(UserControl));

    /// <summary>
    /// The command is enabled only while an amplifier context has built the tabs; before that, or
    /// after an amplifier context is replaced, the field is null.
    /// </summary>
    static void OnCanShowOutputEq(object obj, CanExecuteRoutedEventArgs e) {
      var instance = obj as KDSPDetailsControl;
      e.CanExecute = instance != null && instance.m_TabItemOutputEq != null;
    }

    /// <summary>
    /// The channel tab is selected before the outer tab. For example, with two channels, parameter
    /// "1" shows the second channel, while "2" changes no channel but still shows the Output EQ
    /// tab. Setting Handled stops the command from routing further up.
    /// </summary>
    static void OnShowOutputEqExecuted(object obj, ExecutedRoutedEventArgs e) {
      var instance = obj as KDSPDetailsControl;
      if (instance != null) {
        var tabControl = instance.m_TabItemOutputEq.Content as TabControl;
        // The parameter is read as a channel index; a null or out-of-range parameter leaves the
        // channel as it is.
        if (tabControl != null && int.TryParse(e.Parameter?.ToString(), out int idx) && idx >= 0 && idx < tabControl.Items.Count) {
          tabControl.SelectedItem = tabControl.Items[idx];
        }
        instance.tabControlMain.SelectedItem = instance.m_TabItemOutputEq;
        e.Handled = true;
      }
    }

    /// <summary>
    /// Selects the Input EQ tab, and also the inner channel tab when the parameter parses as a
    /// non-negative index below the inner tab count.
    /// </summary>
    public static readonly RoutedUICommand ShowInputEq = new RoutedUICommand("Show input EQ", "ShowInputEQ", typeof(UserControl));

    static void OnCanShowInputEq(object obj, CanExecuteRoutedEventArgs e) {
      var instance = obj as KDSPDetailsControl;
      e.CanExecute = instance != null && instance.m_TabItemInputEq != null;
    }

    /// <summary>
    /// Works like the output handler: the channel is chosen first, then the outer tab, and the
    /// command is marked handled.
    /// </summary>
    static void OnShowInputEqExecuted(object obj, ExecutedRoutedEventArgs e) {
      var instance = obj as KDSPDetailsControl;
      if (instance != null) {
        var tabControl = instance.m_TabItemInputEq.Content as TabControl;
        if (tabControl != null && int.TryParse(e.Parameter?.ToString(), out int idx) && idx >= 0 && idx < tabControl.Items.Count) {
          tabControl.SelectedItem = tabControl.Items[idx];
        }
        instance.tabControlMain.SelectedItem = instance.m_TabItemInputEq;
        e.Handled = true;
      }
    }

    #endregion

    #region Private Fields

    /// <summary>
    /// A single shared converter turns HasInputEqualizer into the Input EQ tab's visibility.
    /// </summary>
    private static readonly BooleanToVisibilityConverter m_VisibilityConverter = new BooleanToVisibilityConverter();

    /// <summary>
    /// Set while the tabs are rebuilt and cleared when an amplifier context is removed; the
    /// ShowInputEq handlers read it.
    /// </summary>
    private TabItem m_TabItemInputEq;

    private TabItem m_TabItemOutputEq;

    #endregion

    #region Constructors

    /// <summary>
    /// The bindings are added on each instance, so the static handlers receive that instance as
    /// sender and can reach its fields.
    /// </summary>
    public KDSPDetailsControl() {
      InitializeComponent();
      CommandBindings.Add(new CommandBinding(ShowInputEq, OnShowInputEqExecuted, OnCanShowInputEq));
      CommandBindings.Add(new CommandBinding(ShowOutputEq, OnShowOutputEqExecuted, OnCanShowOutputEq));
      DataContextChanged += OnDataContextChanged;
    }

    /// <summary>
    /// The old tabs are dropped only when the previous context was an amplifier. A new amplifier
    /// then replaces ItemsSource with a complete new list. If the new context is not an amplifier,
    /// the view is left empty.
    /// </summary>
    void OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e) {
      var oldAmplifier = e.OldValue as KDSPAmplifier;
      var newAmplifier = e.NewValue as KDSPAmplifier;
      if (oldAmplifier != null) {
        m_TabItemInputEq = null;
        m_TabItemOutputEq = null;
        tabControlMain.ItemsSource = null;
      }
      if (newAmplifier != null) {
        var items = new List<object>();
        // These two binding objects are reused for every child, so each child tracks this
        // control's current colours.
        var bindingForeground = new Binding("Foreground") { Source = this };
        var bindingBackground = new Binding("Background") { Source = this };
        TabItem tabItem;
        Control control;
        tabItem = new TabItem { }
          .SetBinding(DataContextProperty, newAmplifier); //General
        _ = tabItem.SetLocalized(HeaderedContentControl.HeaderProperty, TextKeys.Instance.General.LocalizationSource, TextKeys.Instance.General.Key);
        control = new KDSPGeneralDetailsControl();
        control.SetBinding(Control.ForegroundProperty, bindingForeground);
        control.SetBinding(Control.BackgroundProperty, bindingBackground);
        tabItem.Content = control;
        items.Add(tabItem);
        tabItem = new TabItem { }
          .SetBinding(DataContextProperty, newAmplifier); //Scheme Control
        _ = tabItem.SetLocalized(HeaderedContentControl.HeaderProperty, TextKeys.Instance.Scheme.LocalizationSource, TextKeys.Instance.Scheme.Key);
        control = new KDSPSchemeControl();
        control.SetBinding(Control.ForegroundProperty, bindingForeground);
        control.SetBinding(Control.BackgroundProperty, bindingBackground);
        tabItem.Content = control;
        items.Add(tabItem);
        // Channel tabs sit on the left, and only the left border is drawn, which separates them
        // from the EQ editor.
        var tabControlInputEq = new TabControl {
          TabStripPlacement = Dock.Left
        };
        tabControlInputEq.SetBinding(Control.BackgroundProperty, bindingBackground);
        tabControlInputEq.SetBinding(Control.ForegroundProperty, bindingForeground);
        tabControlInputEq.BorderThickness = new System.Windows.Thickness(1, 0, 0, 0);
        TextBlock textBlockInputEq;
        InputEqualizerControl inputEqControl;
        // Only KDSPChannel entries of Modules[0] get tabs, in collection order. An index passed to
        // ShowInputEq therefore counts KDSPChannel entries only.
        foreach (var channel in newAmplifier.Modules[0].Channels.OfType<KDSPChannel>()) {
          textBlockInputEq = new TextBlock();
          textBlockInputEq.SetBinding(TextBlock.TextProperty, CreateFormattedTextBinding(channel));
          // The header is rotated so its text runs vertically along the left-docked strip.
          textBlockInputEq.LayoutTransform = new System.Windows.Media.RotateTransform(-90);
          // The header colour is the element of ARRAY_ChannelPrimaryBrushes at the channel's
          // Index.
          _ = textBlockInputEq.SetBinding(TextBlock.ForegroundProperty, channel.Index, null, IndexToElementAtConverter.Default, DalroVio.Audio.Common.Windows.Resources.Resources.ARRAY_ChannelPrimaryBrushes, BindingMode.Default);
          textBlockInputEq.Margin = new System.Windows.Thickness(0, 5, 0, 5);
          inputEqControl = new InputEqualizerControl { }
            .SetBinding(DataContextProperty, channel.InputEqualizer);
          inputEqControl.SetBinding(Control.BackgroundProperty, bindingBackground);
          tabItem = new TabItem {
            Header = textBlockInputEq,
            Content = inputEqControl
          };
          _ = tabControlInputEq.Items.Add(tabItem);
          // The header turns bold while its tab is selected.
          _ = textBlockInputEq.SetBinding(TextBlock.FontWeightProperty, tabItem, "IsSelected", BooleanToFontWeightConverter.Default);
        }
        tabItem = new TabItem { }
          .SetLocalized(HeaderedContentControl.HeaderProperty, Localization.Helper.LocalizationSource, Localization.TextKeys.InputEqualizer);
        tabItem.Content = tabControlInputEq;
        m_TabItemInputEq = tabItem;
        // The tab is hidden while the amplifier reports no input equalizer. The Output EQ tab has
        // no such binding and is always shown.
        var bindingInputEq = new Binding("HasInputEqualizer") { Source = newAmplifier, Converter = m_VisibilityConverter };
        tabItem.SetBinding(VisibilityProperty, bindingInputEq);
        items.Add(tabItem);
        var tabControlOutputEq = new TabControl {
          TabStripPlacement = Dock.Left
        };
        tabControlOutputEq.SetBinding(Control.BackgroundProperty, bindingBackground);
        tabControlOutputEq.SetBinding(Control.ForegroundProperty, bindingForeground);
        tabControlOutputEq.BorderThickness = new System.Windows.Thickness(1, 0, 0, 0);
        TextBlock textBlockOutputEq;
        // Same layout as the input loop, with each channel's OutputEqualizer as the content.
        foreach (var channel in newAmplifier.Modules[0].Channels.OfType<KDSPChannel>()) {
          textBlockOutputEq = new TextBlock();
          textBlockOutputEq.SetBinding(TextBlock.TextProperty, CreateFormattedTextBinding(channel));
          textBlockOutputEq.LayoutTransform = new System.Windows.Media.RotateTransform(-90);
          _ = textBlockOutputEq.SetBinding(TextBlock.ForegroundProperty, channel.Index, null, IndexToElementAtConverter.Default, DalroVio.Audio.Common.Windows.Resources.Resources.ARRAY_ChannelPrimaryBrushes, BindingMode.Default);
          textBlockOutputEq.Margin = new System.Windows.Thickness(0, 5, 0, 5);
          var outputEq = new OutputEqualizerControl { }
            .SetBinding(DataContextProperty, channel.OutputEqualizer);
          outputEq.SetBinding(Control.BackgroundProperty, bindingBackground);
          tabItem = new TabItem {
            Header = textBlockOutputEq,
            Content = outputEq
          };
          _ = tabControlOutputEq.Items.Add(tabItem);
          _ = textBlockOutputEq.SetBinding(TextBlock.FontWeightProperty, tabItem, "IsSelected", BooleanToFontWeightConverter.Default);
        }
        tabItem = new TabItem { }
          .SetLocalized(HeaderedContentControl.HeaderProperty, Localization.Helper.LocalizationSource, Localization.TextKeys.OutputEqualizer);
        tabItem.Content = tabControlOutputEq;
        m_TabItemOutputEq = tabItem;
        items.Add(tabItem);
        // A feature gets a tab only if the template selector can render it. Its header and tooltip
        // come from the feature's assembly name, a table taken from its factory, and keys with the
        // Name and Description suffixes.
        foreach (Feature feature in newAmplifier.Features) {
          if (FeatureDetailsTemplateSelector.HasDataTemplate(feature)) {
            tabItem = new TabItem { }
              .SetBinding(DataContextProperty, feature)
              .SetLocalized(HeaderedContentControl.HeaderProperty, feature.GetType().Assembly.GetName().Name, Helper.ExtractTableName(feature.Factory), Helper.ExtractKey(feature, Suffixes.Name))
              .SetLocalized(ToolTipProperty, feature.GetType().Assembly.GetName().Name, Helper.ExtractTableName(feature.Factory), Helper.ExtractKey(feature, Suffixes.Description))
              .SetBinding(ContentProperty, feature);
            tabItem.ContentTemplateSelector = FeatureDetailsTemplateSelector.Default;
            items.Add(tabItem);
          }
        }
        // The GPO tab is visible only while SupportsIEC60849AndGlobalDelay is true.
        tabItem = new TabItem { }
          .SetBinding(VisibilityProperty, newAmplifier, nameof(KDSPAmplifier.SupportsIEC60849AndGlobalDelay), VisibilityToBooleanConverter.DefaultBooleanToVisibility)
          .SetBinding(DataContextProperty, newAmplifier) //GPOs
          .SetLocalized(HeaderedContentControl.HeaderProperty, TextKeys.Instance.Gpo.LocalizationSource, TextKeys.Instance.Gpo.Key);
        control = new KDSPGposControl();
        control.SetBinding(Control.ForegroundProperty, bindingForeground);
        control.SetBinding(Control.BackgroundProperty, bindingBackground);
        tabItem.Content = control;
        items.Add(tabItem);
        // ItemsSource is assigned once, after every tab exists, so the tab control gets the whole
        // list at one time.
        tabControlMain.ItemsSource = items;
      }
    }

    /// <summary>
    /// Builds a header binding from the localized ChannelFormat string, with the channel id as its
    /// only argument. The id is converted once, when the binding is created, using the current
    /// thread's culture.
    /// </summary>
    static BindingBase CreateFormattedTextBinding(Channel channel) {
      var localizedText = new LocalizedText {
        Key = TextKeys.Instance.ChannelFormat.Key.AsBinding(),
        Source = TextKeys.Instance.ChannelFormat.LocalizationSource.AsBinding()
      };
      var formattedTextBinding = new FormattedTextBinding { Format = localizedText };
      formattedTextBinding.Bindings.Add(ChannelToIdConverter.Default.Convert(channel, typeof(string), null, System.Threading.Thread.CurrentThread.CurrentCulture).AsBinding());
      return formattedTextBinding;
    }

    #endregion

  }
}
