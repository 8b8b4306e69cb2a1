/*
 * Builds the tab set of the amplifier details view each time DataContext becomes a KDSPAmplifier.
 * The tabs are General, Scheme, Input EQ, Output EQ, one tab per feature that has a details
 * template, and GPO. Each EQ tab holds a nested TabControl docked left, with one tab per
 * KDSPChannel of the first module. The two routed commands bring the main view to one of those EQ
 * tabs and can also pick a channel by index. They are enabled only while the fields set during
 * that rebuild are non-null. Child controls take this control's Foreground and Background through
 * shared bindings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Armonia.Common.Features.Localization;
using Armonia.Common.TemplateSelectors;
using Caliburn.Micro;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Windows.Resources;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Models.Localization;
using DalroVio.Audio.Models.Windows.Converters;
using DalroVio.Controls.Converters;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Markup;
using DalroVio.Windows.Markup.Localization;

namespace DalroVio.Audio.Models.KDSPSeries;

/// <summary>
/// Interaction logic for KDSPDetailsControl.xaml
/// </summary>
public partial class KDSPDetailsControl : RemoteableEntityDetailsControl {
    /// <summary>
    /// Shared converter that turns HasInputEqualizer into the Visibility of the input EQ tab.
    /// </summary>
    private static readonly BooleanToVisibilityConverter m_VisibilityConverter = new();
    /// <summary>
    /// Set while the tabs are rebuilt and cleared when an amplifier context is replaced; the
    /// show-EQ commands use these fields both to decide CanExecute and as their target.
    /// </summary>
    private TabItem m_TabItemInputEq;
    private TabItem m_TabItemOutputEq;

    /// <summary>
    /// Handled by the CommandBinding added in the constructor, so the command must be raised on
    /// this control or an element inside it to reach that binding.
    /// </summary>
    public static readonly RoutedUICommand ShowOutputEq =
        new RoutedUICommand("Show output EQ", "ShowOutputEQ", typeof(UserControl));

    public static readonly RoutedUICommand ShowInputEq =
        new RoutedUICommand("Show input EQ", "ShowInputEQ", typeof(UserControl));

    public KDSPDetailsControl() {
        InitializeComponent();
        // The handlers are static and get the control back from the sender, which is this instance
        // because the bindings sit on it.
        CommandBindings.Add(new CommandBinding(ShowInputEq, OnShowInputEqExecuted, OnCanShowInputEq));
        CommandBindings.Add(new CommandBinding(ShowOutputEq, OnShowOutputEqExecuted, OnCanShowOutputEq));
        // The tabs are built here rather than in the constructor, because their content depends on
        // which amplifier becomes the DataContext.
        DataContextChanged += OnDataContextChanged;
    }

    private static void OnCanShowInputEq(object obj, CanExecuteRoutedEventArgs e) {
        var control = obj as KDSPDetailsControl;
        // This stays false until a KDSPAmplifier context has built the tabs, and after an
        // amplifier context is replaced by anything else. It checks only the field, not whether
        // the tab is currently visible.
        e.CanExecute = control is not null && control.m_TabItemInputEq is not null;
    }

    private static void OnShowInputEqExecuted(object obj, ExecutedRoutedEventArgs e) {
        var control = obj as KDSPDetailsControl;
        if (control is null) {
            return;
        }

        // The content is the nested channel TabControl built in OnDataContextChanged. With two
        // channels, parameter "1" selects the second channel; "5", "-1" or a null parameter fail
        // the check, and the main tab is still switched.
        if (control.m_TabItemInputEq.Content is TabControl tabControl) {
            // A parameter that is no index in range leaves the channel tab as it is.
            if (int.TryParse(e.Parameter?.ToString(), out var index) && index >= 0 && tabControl.Items.Count > index) {
                tabControl.SelectedItem = tabControl.Items[index];
            }
        }

        // The main tab is switched after the channel is chosen, so the EQ tab opens on that
        // channel.
        control.tabControlMain.SelectedItem = control.m_TabItemInputEq;
        // Marking the event handled stops it from routing to outer command bindings.
        e.Handled = true;
    }

    private static void OnCanShowOutputEq(object obj, CanExecuteRoutedEventArgs e) {
        var control = obj as KDSPDetailsControl;
        e.CanExecute = control is not null && control.m_TabItemOutputEq is not null;
    }

    private static void OnShowOutputEqExecuted(object obj, ExecutedRoutedEventArgs e) {
        var control = obj as KDSPDetailsControl;
        if (control is null) {
            return;
        }

        // Uses the same index rule as the input EQ command, applied to the output channel tabs.
        if (control.m_TabItemOutputEq.Content is TabControl tabControl) {
            if (int.TryParse(e.Parameter?.ToString(), out var index) && index >= 0 && tabControl.Items.Count > index) {
                tabControl.SelectedItem = tabControl.Items[index];
            }
        }

        control.tabControlMain.SelectedItem = control.m_TabItemOutputEq;
        e.Handled = true;
    }

    /// <summary>
    /// The channel id is converted once, with the current thread culture, and wrapped as a fixed
    /// value. Only the format text follows the localization key and source bindings, so the label
    /// follows a language change but keeps the id it had when created.
    /// </summary>
    private static BindingBase CreateFormattedTextBinding(Channel channel) {
        var formatText = new LocalizedText {
            Key = AudioCommonTextKeys.ChannelFormat.Key.AsBinding(),
            Source = AudioCommonTextKeys.ChannelFormat.LocalizationSource.AsBinding()
        };

        return new FormattedTextBinding {
            Format = formatText,
            Bindings = {
                ChannelToIdConverter.Default.Convert(channel, typeof(string), null,
                    Thread.CurrentThread.CurrentCulture).AsBinding()
            }
        };
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
        // Dropping the old tabs and fields first means a context that is not an amplifier leaves
        // an empty view, with both show-EQ commands disabled.
        if (e.OldValue is KDSPAmplifier) {
            m_TabItemInputEq = null;
            m_TabItemOutputEq = null;
            tabControlMain.ItemsSource = null;
        }

        if (e.NewValue is not KDSPAmplifier amplifier) {
            return;
        }

        // Tabs are collected here and assigned to ItemsSource once, at the end, in the order they
        // are added.
        var items = new List<object>();
        // These two bindings are reused by every child control, so a change to this control's
        // Foreground or Background reaches all tabs.
        var foregroundBinding = new Binding("Foreground") { Source = this };
        var backgroundBinding = new Binding("Background") { Source = this };


        // GENERAL
        TabItem tabItem = new();
        tabItem.SetBinding(FrameworkElement.DataContextProperty, amplifier);

        tabItem.SetLocalized(HeaderedContentControl.HeaderProperty, AudioCommonTextKeys.General);

        var generalDetailsControl = new KDSPGeneralDetailsControl();
        generalDetailsControl.SetBinding(Control.ForegroundProperty, foregroundBinding);
        generalDetailsControl.SetBinding(Control.BackgroundProperty, backgroundBinding);

        tabItem.Content = generalDetailsControl;
        items.Add(tabItem);


        //SCHEME
        tabItem = new TabItem();
        tabItem.SetBinding(FrameworkElement.DataContextProperty, amplifier);

        tabItem.SetLocalized(HeaderedContentControl.HeaderProperty, AudioCommonTextKeys.Scheme);
        var schemeControl = new KDSPSchemeControl();
        schemeControl.SetBinding(Control.ForegroundProperty, foregroundBinding);
        schemeControl.SetBinding(Control.BackgroundProperty, backgroundBinding);

        tabItem.Content = schemeControl;
        items.Add(tabItem);


        //CHANNELS (Input EQ)
        var channelsTabControl = new TabControl {
            TabStripPlacement = Dock.Left
        };


        channelsTabControl.SetBinding(Control.ForegroundProperty, foregroundBinding);
        channelsTabControl.SetBinding(Control.BackgroundProperty, backgroundBinding);
        channelsTabControl.BorderThickness = new Thickness(1, 0, 0, 0);

        // Only module 0 is used, and channels that are not KDSPChannel are skipped. If there are
        // no such channels, the nested tab control is left empty.
        foreach (var channel in amplifier.Modules[0].Channels.OfType<KDSPChannel>()) {
            var name = new TextBlock();

            name.SetBinding(TextBlock.TextProperty, CreateFormattedTextBinding(channel));

            // Rotating the header by -90 degrees makes the text run vertically along the tab strip
            // docked on the left.
            name.LayoutTransform = new RotateTransform(-90);
            // The header colour comes from the channel index, passed through the converter
            // together with the channel brush array resource.
            name.SetBinding(TextBlock.ForegroundProperty, channel.Index, null, IndexToElementAtConverter.Default,
                DalroVio.Audio.Common.Windows.Resources.Resources.ARRAY_ChannelPrimaryBrushes);
            name.Margin = new Thickness(0, 5, 0, 5);

            var equalizerNetControl = new InputEqualizerControl();
            equalizerNetControl.SetBinding(FrameworkElement.DataContextProperty, channel.InputEqualizer);
            equalizerNetControl.SetBinding(Control.BackgroundProperty, backgroundBinding);

            TabItem channelItem = new() { Header = name, Content = equalizerNetControl };
            tabItem = channelItem;
            channelsTabControl.Items.Add(tabItem);

            // This is bound after the tab is created because its source is the tab item itself;
            // the selected channel header takes the weight the converter returns.
            name.SetBinding(TextBlock.FontWeightProperty, tabItem, "IsSelected",
                BooleanToFontWeightConverter.Default);
        }

        tabItem = new TabItem();

        tabItem.SetLocalized(HeaderedContentControl.HeaderProperty, TextKeysAudioModels.InputEqualizer);
        tabItem.Content = channelsTabControl;
        // Stored so the ShowInputEq command can find and select this tab.
        m_TabItemInputEq = tabItem;

        // When HasInputEqualizer is false, the tab is hidden but stays in the items, so the
        // positions of the later tabs do not change.
        var binding = new Binding("HasInputEqualizer"){Source = amplifier, Converter = m_VisibilityConverter};
        tabItem.SetBinding(UIElement.VisibilityProperty, binding);

        items.Add(tabItem);
        //CHANNELS

        //CHANNELS (Output EQ)
        channelsTabControl = new TabControl {
            TabStripPlacement = Dock.Left
        };

        channelsTabControl.SetBinding(Control.BackgroundProperty, backgroundBinding);
        channelsTabControl.SetBinding(Control.ForegroundProperty, foregroundBinding);
        channelsTabControl.BorderThickness = new Thickness(1, 0, 0, 0);

        // Iterates the same channels as the input EQ, so both nested tab controls have the same
        // channel order and the same index parameter means the same channel.
        foreach (var channel in amplifier.Modules[0].Channels.OfType<KDSPChannel>()) {
            var name = new TextBlock();

            name.SetBinding(TextBlock.TextProperty, CreateFormattedTextBinding(channel));

            name.LayoutTransform = new RotateTransform(-90);

            name.SetBinding(TextBlock.ForegroundProperty, channel.Index, null, IndexToElementAtConverter.Default,
                DalroVio.Audio.Common.Windows.Resources.Resources.ARRAY_ChannelPrimaryBrushes);
            name.Margin = new Thickness(0, 5, 0, 5);

            var equalizerNetControl = new OutputEqualizerControl();
            equalizerNetControl.SetBinding(FrameworkElement.DataContextProperty, channel.OutputEqualizer);
            equalizerNetControl.SetBinding(Control.BackgroundProperty, backgroundBinding);

            TabItem channelItem = new() { Header = name, Content = equalizerNetControl };
            tabItem = channelItem;
            channelsTabControl.Items.Add(tabItem);

            name.SetBinding(TextBlock.FontWeightProperty, tabItem, "IsSelected",
                BooleanToFontWeightConverter.Default);
        }

        tabItem = new TabItem();

        tabItem.SetLocalized(HeaderedContentControl.HeaderProperty, TextKeysAudioModels.OutputEqualizer);
        tabItem.Content = channelsTabControl;
        // Stored for ShowOutputEq. Unlike the input EQ tab, this tab has no visibility binding.
        m_TabItemOutputEq = tabItem;

        items.Add(tabItem);
        //CHANNELS


        //FEATURES
        foreach (var feature in amplifier.Features) {
            // Features without a matching data template get no tab at all.
            if (!FeatureDetailsTemplateSelector.HasDataTemplate(feature)) {
                continue;
            }

            tabItem = new TabItem();
            tabItem.SetBinding(FrameworkElement.DataContextProperty, feature);

            // The header and tooltip keys come from the feature type's assembly name, the
            // factory's table name and the feature key with a Name or Description suffix.
            tabItem.SetLocalized(HeaderedContentControl.HeaderProperty,
                feature.GetType().Assembly.GetName().Name,
                feature.Factory.ExtractTableName(), feature.ExtractKey(Suffixes.Name));

            tabItem.SetLocalized(ToolTipProperty,
                feature.GetType().Assembly.GetName().Name,
                feature.Factory.ExtractTableName(), feature.ExtractKey(Suffixes.Description));

            // The feature is both the DataContext and the Content, and the template selector picks
            // its view.
            tabItem.SetBinding(ContentProperty, feature);
            tabItem.ContentTemplateSelector = FeatureDetailsTemplateSelector.Default;

            items.Add(tabItem);
        }

        //GPO
        tabItem = new TabItem();

        // The GPO tab is shown only while SupportsIEC60849AndGlobalDelay holds, converted to
        // Visibility.
        tabItem.SetBinding(VisibilityProperty, amplifier, nameof(amplifier.SupportsIEC60849AndGlobalDelay),
            VisibilityToBooleanConverter.DefaultBooleanToVisibility);

        tabItem.SetBinding(FrameworkElement.DataContextProperty, amplifier);
        tabItem.SetLocalized(HeaderedContentControl.HeaderProperty, AudioCommonTextKeys.Gpo);
        var gposControl = new KDSPGposControl();
        gposControl.SetBinding(Control.ForegroundProperty, foregroundBinding);
        gposControl.SetBinding(Control.BackgroundProperty, backgroundBinding);


        tabItem.Content = gposControl;
        items.Add(tabItem);

        // Assigning the complete list replaces whatever the main tab control showed before.
        tabControlMain.ItemsSource = items;
    }
}
