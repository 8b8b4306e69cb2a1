using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Controls;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Windows;

namespace DalroVio.Audio.Controls;

/// <summary>
///     Interaction logic for EqualizerFiltersControl.xaml
/// </summary>
public partial class EqualizerFiltersControl
{
    /// <summary>
    ///     Identifies the <see cref="Equalizer" /> property.
    /// </summary>
    public static readonly DependencyProperty EqualizerProperty = DependencyProperty.Register(
        "Equalizer",
        typeof(IEqualizer),
        typeof(EqualizerFiltersControl),
        new PropertyMetadata(null));

    /// <summary>
    ///     List of filters on which the control operates.
    /// </summary>
    public static readonly DependencyProperty FiltersProperty = DependencyProperty.Register("Filters",
        typeof(IEnumerable<IFilter>),
        typeof(EqualizerFiltersControl),
        new PropertyMetadata(null));

    /// <summary>
    ///     Identifies the <see cref="OverEqualizerTopContent" /> property.
    /// </summary>
    public static readonly DependencyProperty OverEqualizerTopContentProperty = DependencyProperty.Register(
        "OverEqualizerTopContent",
        typeof(object),
        typeof(EqualizerFiltersControl),
        new PropertyMetadata(null));

    /// <summary>
    ///     Identifies the <see cref="OverEqualizerTopContentTemplate" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty OverEqualizerTopContentTemplateProperty = DependencyProperty.Register(
        "OverEqualizerTopContentTemplate",
        typeof(DataTemplate),
        typeof(EqualizerFiltersControl),
        new PropertyMetadata(null));

    /// <summary>
    ///     Identifies the <see cref="SelectedFilter" /> property
    /// </summary>
    public static readonly DependencyProperty SelectedFilterProperty = DependencyProperty.Register(
        "SelectedFilter",
        typeof(IFilter),
        typeof(EqualizerFiltersControl),
        new FrameworkPropertyMetadata(null,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    ///     Identifies the <see cref="ShowCurrentPhase" /> property
    /// </summary>
    public static readonly DependencyProperty ShowCurrentPhaseProperty = DependencyProperty.Register(
        "ShowCurrentPhase",
        typeof(bool),
        typeof(EqualizerFiltersControl),
        new PropertyMetadata(false));

    /// <summary>
    ///     Identifies the <see cref="ShowSelectedPhase" /> property.
    /// </summary>
    public static readonly DependencyProperty ShowSelectedPhaseProperty = DependencyProperty.Register(
        "ShowSelectedPhase",
        typeof(bool),
        typeof(EqualizerFiltersControl),
        new PropertyMetadata(false));

    /// <summary>
    ///     Identifies the <see cref="Title" /> property
    /// </summary>
    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
        "Title",
        typeof(string),
        typeof(EqualizerFiltersControl),
        new PropertyMetadata(null));


    /// <summary>
    ///     Initializes a new instance of the <see cref="EqualizerFiltersControl" /> class.
    /// </summary>
    public EqualizerFiltersControl()
    {
        InitializeComponent();

        // IsVisible stays false until the control is in a visual tree, so IsVisibleChanged cannot
        // report the starting state here. These calls register a readout for each scale whose grid
        // is not collapsed or hidden in the markup.
        ToggleFrequencyTooltip(GridHorizontalScale.Visibility == Visibility.Visible);
        ToggleMagnitudeTooltip(GridLeftVerticalScale.Visibility == Visibility.Visible);
        TogglePhaseTooltip(GridRightVerticalScale.Visibility == Visibility.Visible);
    }

    /// <summary>
    ///     Gets or sets the equalizer that this control operates on.
    /// </summary>
    /// <value>
    ///     The equalizer.
    /// </value>
    public IEqualizer Equalizer
    {
        get => (IEqualizer)GetValue(EqualizerProperty);
        set => SetValue(EqualizerProperty, value);
    }

    /// <summary>
    ///     Gets or sets the list of filters on which the control operates.
    /// </summary>
    /// <value>
    ///     The filters.
    /// </value>
    public IEnumerable<IFilter> Filters
    {
        get => (IEnumerable<IFilter>)GetValue(FiltersProperty);
        set => SetValue(FiltersProperty, value);
    }

    /// <summary>
    ///     Gets or sets the contents of the top area of the over-equalizer area.
    /// </summary>
    /// <value>
    ///     The top content.
    /// </value>
    public object OverEqualizerTopContent
    {
        get => GetValue(OverEqualizerTopContentProperty);
        set => SetValue(OverEqualizerTopContentProperty, value);
    }

    /// <summary>
    ///     Gets or sets the data template used to display the content of the top area of the over-equalizer area.
    /// </summary>
    /// <value>
    ///     The top content template.
    /// </value>
    public DataTemplate OverEqualizerTopContentTemplate
    {
        get => (DataTemplate)GetValue(OverEqualizerTopContentTemplateProperty);
        set => SetValue(OverEqualizerTopContentTemplateProperty, value);
    }

    /// <summary>
    ///     Gets or sets the selected filter.
    /// </summary>
    /// <value>
    ///     The selected filter.
    /// </value>
    public IFilter SelectedFilter
    {
        // The metadata binds two-way by default, so a selection made in the filter list flows back
        // to the bound source without Mode=TwoWay.
        get => (IFilter)GetValue(SelectedFilterProperty);
        set => SetValue(SelectedFilterProperty, value);
    }

    /// <summary>
    ///     Gets or sets a value indicating whether to show the current phase or not.
    /// </summary>
    /// <value>
    ///     <c>true</c> if the current phase should be shown, otherwise <c>false</c>.
    /// </value>
    public bool ShowCurrentPhase
    {
        get => (bool)GetValue(ShowCurrentPhaseProperty);
        set => SetValue(ShowCurrentPhaseProperty, value);
    }

    /// <summary>
    ///     Gets or sets a value indicating whether to show the phase of the selected filter or not
    /// </summary>
    /// <value>
    ///     <c>true</c> if the phase that corresponds to the selected filter should be shown, otherwise<c>false</c>.
    /// </value>
    public bool ShowSelectedPhase
    {
        get => (bool)GetValue(ShowSelectedPhaseProperty);
        set => SetValue(ShowSelectedPhaseProperty, value);
    }

    /// <summary>
    ///     Gets or sets the title of the control.
    /// </summary>
    /// <value>
    ///     The title.
    /// </value>
    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    /// <summary>
    ///     Handles the IsVisibleChanged event of the GridHorizontalScale control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
    private void GridHorizontalScale_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) => ToggleFrequencyTooltip(GridHorizontalScale.Visibility == Visibility.Visible);


    /// <summary>
    ///     Handles the IsVisibleChanged event of the GridLeftVerticalScale control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
    private void GridLeftVerticalScale_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) => ToggleMagnitudeTooltip(GridLeftVerticalScale.Visibility == Visibility.Visible);


    /// <summary>
    ///     Handles the IsVisibleChanged event of the GridRightVerticalScale control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
    private void GridRightVerticalScale_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) =>
        TogglePhaseTooltip(GridRightVerticalScale.Visibility == Visibility.Visible);

    /// <summary>
    ///     Called when a rulerbar is clicked. This method will launch the range settings from the equalizer containing this
    ///     control.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
    private void OnRulerBarClicked(object sender, MouseButtonEventArgs e)
    {
        // The range dialog edits bounds owned by the enclosing equalizer control. If this control
        // is placed outside one, a click on a scale does nothing.
        var equalizer = VisualTreeHelper.FindParent<BaseEqualizerControl>(this);
        if (equalizer == null)
        {
            return;
        }

        // All three ruler bars share this handler and the sender is ignored, so any scale opens
        // the same dialog for both magnitude and phase bounds. The handler is attached to
        // MouseDown, so any mouse button opens it. This control is passed as the dialog's
        // view-model context.
        IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, new RangeSettingsViewModel(
            equalizer.MagnitudeBounds, equalizer.PhaseBounds, 8, 6, 9, true), null, null, true);
    }

    /// <summary>
    ///     Toggles the tooltip for frequency, depending on the visibility of the grid containing the ruler bar
    /// </summary>
    /// <param name="showTooltip">if set to <c>true</c> the frequency tooltip will be shown.</param>
    public void ToggleFrequencyTooltip(bool showTooltip)
    {
        // A readout is registered only for a scale whose grid is visible, so hover text never
        // refers to an axis the user cannot see.
        if (showTooltip)
        {
            // {{X}} is filled from the octave ruler's horizontal axis. Frequency and magnitude
            // readouts therefore come from different rulers.
            ChartInfoTooltip.RegisterChartInfoProvider(RulerOctavesScale, "Freq.: {{X}}Hz", 0);
        }
        else
        {
            // Removing the provider drops the frequency line from the hover readout while the
            // horizontal scale is hidden.
            ChartInfoTooltip.UnregisterChartInfoProvider(RulerOctavesScale);
        }
    }

    /// <summary>
    ///     Toggles the tooltip for magnitude, depending on the visibility of the grid containing the ruler bar
    /// </summary>
    /// <param name="showTooltip">if set to <c>true</c> the magnitude tooltip will be shown.</param>
    public void ToggleMagnitudeTooltip(bool showTooltip)
    {
        if (showTooltip)
        {
            // Unlike the frequency and phase readouts (0 decimals), magnitude is shown with 1
            // decimal.
            ChartInfoTooltip.RegisterChartInfoProvider(RulerMagnitudeScale, "Mag.: {{Y}}dB", 1);
        }
        else
        {
            ChartInfoTooltip.UnregisterChartInfoProvider(RulerMagnitudeScale);
        }
    }

    /// <summary>
    ///     Toggles the tooltip for phase, depending on the visibility of the grid containing the ruler bar
    /// </summary>
    /// <param name="showTooltip">if set to <c>true</c> the phase tooltip will be shown.</param>
    public void TogglePhaseTooltip(bool showTooltip)
    {
        if (showTooltip)
        {
            // Phase reads the vertical axis of the right-hand ruler. That ruler shares its grid
            // cell with the coherence threshold slider.
            ChartInfoTooltip.RegisterChartInfoProvider(RulerPhaseScale, "Phase: {{Y}}°", 0);
        }
        else
        {
            ChartInfoTooltip.UnregisterChartInfoProvider(RulerPhaseScale);
        }
    }
}
