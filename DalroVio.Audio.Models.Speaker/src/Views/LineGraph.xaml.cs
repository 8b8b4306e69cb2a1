/*
 * Code-behind for a chart control with a bottom scale and left and right vertical scales. Each
 * scale is described by a ScaleSettings object set through a dependency property. For each scale,
 * it registers a chart info tooltip provider on the matching ruler when that scale's grid is
 * visible, and unregisters it when the grid is hidden. The constructor, the three grids'
 * visibility handlers and the BottomScale, LeftScale and RightScale changed callbacks all go
 * through the same three toggle methods.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Controls;
using DalroVio.Controls.Charting;
using DalroVio.Graphics;

namespace DalroVio.Audio.Models.Speaker.Views;

/// <summary>
/// Interaction logic for LineGraph.xaml
/// </summary>
public partial class LineGraph : UserControl
{

    public LineGraph()
    {
        // InitializeComponent must run first because the toggles read the named grids and rulers
        // it creates. A scale that is still null here is skipped, and its changed callback
        // registers it later if its grid is visible.
        InitializeComponent();
        ToggleBottomScaleTooltip(GridHorizontalScale.Visibility == Visibility.Visible);
        ToggleLeftScaleTooltip(GridLeftVerticalScale.Visibility == Visibility.Visible);
        ToggleRightScaleTooltip(GridRightVerticalScale.Visibility == Visibility.Visible);
    }

    /// <summary>
    /// Handles IsVisibleChanged but tests the Visibility property, so hiding the grid unregisters
    /// the provider and making it Visible registers it again.
    /// </summary>
    private void GridHorizontalScale_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        ToggleBottomScaleTooltip(GridHorizontalScale.Visibility == Visibility.Visible);
    }

    private void GridLeftVerticalScale_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        ToggleLeftScaleTooltip(GridLeftVerticalScale.Visibility == Visibility.Visible);
    }

    private void GridRightVerticalScale_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        ToggleRightScaleTooltip(GridRightVerticalScale.Visibility == Visibility.Visible);
    }

    /// <summary>
    /// On a new BottomScale, the provider is unregistered first, which drops the registration made
    /// with the old description and format provider. It is then registered again from the new scale
    /// if the grid is visible. Both calls return at once when the new value is null.
    /// </summary>
    private static void OnBottomScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var thisControl = (LineGraph)d;

        thisControl.ToggleBottomScaleTooltip(false);
        thisControl.ToggleBottomScaleTooltip(thisControl.GridHorizontalScale.Visibility == Visibility.Visible);
    }

    /// <summary>
    /// Same unregister-then-register pattern as OnBottomScaleChanged, for the left scale and its
    /// ruler.
    /// </summary>
    private static void OnLeftScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var thisControl = (LineGraph)d;

        thisControl.ToggleLeftScaleTooltip(false);
        thisControl.ToggleLeftScaleTooltip(thisControl.GridLeftVerticalScale.Visibility == Visibility.Visible);
    }

    private static void OnRightScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var thisControl = (LineGraph)d;

        thisControl.ToggleRightScaleTooltip(false);
        thisControl.ToggleRightScaleTooltip(thisControl.GridRightVerticalScale.Visibility == Visibility.Visible);
    }

    /// <summary>
    /// The tooltip template is the scale's Description followed by the {{X}} placeholder; for
    /// example, "Level" gives "Level: {{X}}". It is passed with 0 and the scale's label format
    /// provider. While BottomScale is null, the method neither registers nor unregisters.
    /// </summary>
    public void ToggleBottomScaleTooltip(bool showTooltip) {
        if (BottomScale == null) {
            return;
        }
        if (showTooltip)
        {
            ChartInfoTooltip.RegisterChartInfoProvider(RulerOctavesScale, BottomScale.Description + ": {{X}}", 0,
                BottomScale.LabelFormatProvider);
        }
        else
        {
            ChartInfoTooltip.UnregisterChartInfoProvider(RulerOctavesScale);
        }
    }

    /// <summary>
    /// Like the bottom toggle, but for the left scale's ruler, with the {{Y}} placeholder and 1 as
    /// the third argument.
    /// </summary>
    public void ToggleLeftScaleTooltip(bool showTooltip)
    {
        if (LeftScale == null) {
            return;
        }
        if (showTooltip)
        {
            ChartInfoTooltip.RegisterChartInfoProvider(RulerMagnitudeScale, LeftScale.Description + ": {{Y}}", 1,
                LeftScale.LabelFormatProvider);
        }
        else
        {
            ChartInfoTooltip.UnregisterChartInfoProvider(RulerMagnitudeScale);
        }
    }

    /// <summary>
    /// Mirrors the left toggle for the right scale's ruler, and it also does nothing while
    /// RightScale is null.
    /// </summary>
    public void ToggleRightScaleTooltip(bool showTooltip)
    {
        if (RightScale == null) {
            return;
        }
        if (showTooltip)
        {
            ChartInfoTooltip.RegisterChartInfoProvider(RulerPhaseScale, RightScale.Description + ": {{Y}}", 1,
                RightScale.LabelFormatProvider);
        }
        else
        {
            ChartInfoTooltip.UnregisterChartInfoProvider(RulerPhaseScale);
        }
    }

    /// <summary>
    /// The bottom and left scales default to shown and the right one to hidden; none of the three
    /// flags has a changed callback in this class.
    /// </summary>
    public static readonly DependencyProperty ShowBottomScaleProperty = DependencyProperty.Register(
        "ShowBottomScale", typeof(bool), typeof(LineGraph), new PropertyMetadata(true));

    public static readonly DependencyProperty ShowLeftScaleProperty = DependencyProperty.Register("ShowLeftScale",
        typeof(bool), typeof(LineGraph), new PropertyMetadata(true));

    public static readonly DependencyProperty ShowRightScaleProperty = DependencyProperty.Register("ShowRightScale",
       typeof(bool), typeof(LineGraph), new PropertyMetadata(false));

    /// <summary>
    /// The three scale properties default to null, and each callback re-registers the matching
    /// tooltip provider.
    /// </summary>
    public static readonly DependencyProperty RightScaleProperty = DependencyProperty.Register(
        "RightScale", typeof(ScaleSettings), typeof(LineGraph), new PropertyMetadata(null, OnRightScaleChanged));

    public static readonly DependencyProperty LeftScaleProperty = DependencyProperty.Register(
        "LeftScale", typeof(ScaleSettings), typeof(LineGraph), new PropertyMetadata(null, OnLeftScaleChanged));

    public static readonly DependencyProperty BottomScaleProperty = DependencyProperty.Register(
        "BottomScale", typeof(ScaleSettings), typeof(LineGraph), new PropertyMetadata(null, OnBottomScaleChanged));

    /// <summary>
    /// These collections hold each vertical scale's point generators; nothing in this class reacts
    /// when they change.
    /// </summary>
    public static readonly DependencyProperty LeftScaleItemsProperty = DependencyProperty.Register(
        "LeftScaleItems", typeof(IEnumerable<IPointGenerator>), typeof(LineGraph), new PropertyMetadata(null));

    public static readonly DependencyProperty RightScaleItemsProperty = DependencyProperty.Register(
        "RightScaleItems", typeof(IEnumerable<IPointGenerator>), typeof(LineGraph), new PropertyMetadata(null));

    public ScaleSettings BottomScale
    {
        get => (ScaleSettings)GetValue(BottomScaleProperty);
        set => SetValue(BottomScaleProperty, value);
    }
    public ScaleSettings LeftScale
    {
        get => (ScaleSettings)GetValue(LeftScaleProperty);
        set => SetValue(LeftScaleProperty, value);
    }
    public IEnumerable<IPointGenerator> LeftScaleItems
    {
        get => (IEnumerable<IPointGenerator>)GetValue(LeftScaleItemsProperty);
        set => SetValue(LeftScaleItemsProperty, value);
    }
    
    public ScaleSettings RightScale
    {
        get => (ScaleSettings)GetValue(RightScaleProperty);
        set => SetValue(RightScaleProperty, value);
    }

    public IEnumerable<IPointGenerator> RightScaleItems
    {
        get => (IEnumerable<IPointGenerator>)GetValue(RightScaleItemsProperty);
        set => SetValue(RightScaleItemsProperty, value);
    }

    public bool ShowBottomScale
    {
        get => (bool)GetValue(ShowBottomScaleProperty);
        set => SetValue(ShowBottomScaleProperty, value);
    }
    public bool ShowLeftScale
    {
        get => (bool)GetValue(ShowLeftScaleProperty);
        set => SetValue(ShowLeftScaleProperty, value);
    }
    public bool ShowRightScale
    {
        get => (bool)GetValue(ShowRightScaleProperty);
        set => SetValue(ShowRightScaleProperty, value);
    }
}
