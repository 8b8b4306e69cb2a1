using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using DalroVio.Controls.Enums;

namespace DalroVio.Controls;

/// <summary>
/// Represents the switch control.
/// </summary>
public class Switch : ToggleButton
{
    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.CornerRadius" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(Switch), new FrameworkPropertyMetadata(new CornerRadius(4.0), FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.IsInMismatch" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsInMismatchProperty = DependencyProperty.Register(nameof(IsInMismatch), typeof(bool), typeof(Switch), new PropertyMetadata(false));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.KnobBorderBrush" /> dependency property
    /// </summary>
    public static readonly DependencyProperty KnobBorderBrushProperty = DependencyProperty.Register("KnobBorderBrush", typeof(Brush), typeof(Switch), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.KnobBorderThickness" /> dependency property
    /// </summary>
    public static readonly DependencyProperty KnobBorderThicknessProperty = DependencyProperty.Register("KnobBorderThickness", typeof(Thickness), typeof(Switch), new FrameworkPropertyMetadata(new Thickness(2.0), FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.KnobBrush" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty KnobBrushProperty = DependencyProperty.Register("KnobBrush", typeof(Brush), typeof(Switch), new FrameworkPropertyMetadata(Brushes.White, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.KnobCornerRadius" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty KnobCornerRadiusProperty = DependencyProperty.Register("KnobCornerRadius", typeof(CornerRadius), typeof(Switch), new FrameworkPropertyMetadata(new CornerRadius(4.0), FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.MismatchBackground" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty MismatchBackgroundProperty = DependencyProperty.Register("MismatchBackground", typeof(Brush), typeof(Switch), new PropertyMetadata((object)null));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.MismatchText" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty MismatchTextProperty = DependencyProperty.Register("MismatchText", typeof(string), typeof(Switch), new PropertyMetadata((object)null));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.NegativeBackground" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty NegativeBackgroundProperty = DependencyProperty.Register("NegativeBackground", typeof(Brush), typeof(Switch), new FrameworkPropertyMetadata(Brushes.Transparent, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.NegativeText" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty NegativeTextProperty = DependencyProperty.Register("NegativeText", typeof(string), typeof(Switch), new FrameworkPropertyMetadata("0", FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.PositiveBackground" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty PositiveBackgroundProperty = DependencyProperty.Register("PositiveBackground", typeof(Brush), typeof(Switch), new FrameworkPropertyMetadata(Brushes.Transparent, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.PositiveText" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty PositiveTextProperty = DependencyProperty.Register("PositiveText", typeof(string), typeof(Switch), new FrameworkPropertyMetadata("1", FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.SwitchType" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty SwitchTypeProperty = DependencyProperty.Register("SwitchType", typeof(SwitchType), typeof(Switch), new FrameworkPropertyMetadata(SwitchType.Default, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.MismatchTooltip" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty MismatchTooltipProperty = DependencyProperty.Register("MismatchTooltip", typeof(object), typeof(Switch), new PropertyMetadata((object)null));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.AlwaysShowText" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty AlwaysShowTextProperty = DependencyProperty.Register("AlwaysShowText", typeof(bool), typeof(Switch), new PropertyMetadata(false));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.AlwaysShowTextBackground" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty AlwaysShowTextBackgroundProperty = DependencyProperty.Register("AlwaysShowTextBackground", typeof(Brush), typeof(Switch), new FrameworkPropertyMetadata(Brushes.Transparent, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.AlwaysShowTextBorderBrush" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty AlwaysShowTextBorderBrushProperty = DependencyProperty.Register("AlwaysShowTextBorderBrush", typeof(Brush), typeof(Switch), new FrameworkPropertyMetadata(Brushes.Transparent, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// The <see cref="P:DalroVio.Controls.Switch.KnobMargin" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty KnobMarginProperty = DependencyProperty.Register("KnobMargin", typeof(Thickness), typeof(Switch), new PropertyMetadata(default(Thickness)));

    /// <summary>
    /// Gets or sets the <see cref="T:System.Object" /> to be displayed when the switch is in mismatch.
    /// </summary>
    public object MismatchTooltip
    {
        // The value is typed as object, so any content the tooltip can show is accepted, including
        // a string or an element. It defaults to null.
        get { return GetValue(MismatchTooltipProperty); }
        set { SetValue(MismatchTooltipProperty, value); }
    }

    /// <summary>
    /// Gets or sets whether a mismatch has occurred.
    /// </summary>
    public bool IsInMismatch
    {
        // This defaults to false. The mismatch state is a separate flag and does not change
        // IsChecked, so the on/off value is kept while a mismatch is shown.
        get { return (bool)GetValue(IsInMismatchProperty); }
        set { SetValue(IsInMismatchProperty, value); }
    }

    /// <summary>
    /// Gets or sets the <see cref="T:System.Windows.Media.Brush" /> for the knob background.
    /// </summary>
    public Brush KnobBrush
    {
        get { return (Brush)GetValue(KnobBrushProperty); }
        set { SetValue(KnobBrushProperty, value); }
    }

    /// <summary>
    /// Gets or sets the <see cref="T:System.Windows.Media.Brush" /> of the knob border.
    /// </summary>
    public Brush KnobBorderBrush
    {
        // This defaults to null, so no border is drawn until a brush is supplied, even though the
        // border thickness defaults to 2.
        get { return (Brush)GetValue(KnobBorderBrushProperty); }
        set { SetValue(KnobBorderBrushProperty, value); }
    }

    /// <summary>
    /// Gets or sets the <see cref="T:System.Windows.Thickness" />thickness of the knob border
    /// </summary>
    public Thickness KnobBorderThickness
    {
        // The default is a uniform 2 on each side. Changes re-render the control because the
        // metadata sets AffectsRender.
        get { return (Thickness)GetValue(KnobBorderThicknessProperty); }
        set { SetValue(KnobBorderThicknessProperty, value); }
    }

    /// <summary>
    /// Gets or sets the <see cref="T:System.Windows.CornerRadius" /> of the knob.
    /// </summary>
    public CornerRadius KnobCornerRadius
    {
        // The default of 4 matches the default CornerRadius of the switch itself, so knob and
        // track are rounded alike unless one of them is changed.
        get { return (CornerRadius)GetValue(KnobCornerRadiusProperty); }
        set { SetValue(KnobCornerRadiusProperty, value); }
    }

    /// <summary>
    /// Gets or sets the <see cref="T:System.Windows.Thickness" /> of the knob.
    /// </summary>
    public Thickness KnobMargin
    {
        // This defaults to an all-zero Thickness. Its metadata has no AffectsRender flag, unlike
        // most other knob properties.
        get { return (Thickness)GetValue(KnobMarginProperty); }
        set { SetValue(KnobMarginProperty, value); }
    }

    /// <summary>
    /// Gets or sets the <see cref="T:System.Windows.Media.Brush" /> to be used for the Negative rendering.
    /// </summary>
    public Brush NegativeBackground
    {
        // The default is Transparent, so the unchecked state shows no fill until a brush is set.
        get { return (Brush)GetValue(NegativeBackgroundProperty); }
        set { SetValue(NegativeBackgroundProperty, value); }
    }

    /// <summary>
    /// Gets or sets the <see cref="T:System.Windows.Media.Brush" /> to be used for the Positive rendering
    /// </summary>
    public Brush PositiveBackground
    {
        // The default is Transparent, as for NegativeBackground, so both states look alike until
        // they are styled.
        get { return (Brush)GetValue(PositiveBackgroundProperty); }
        set { SetValue(PositiveBackgroundProperty, value); }
    }

    /// <summary>
    /// Gets or sets the <see cref="T:System.Windows.Media.Brush" /> to be used for the Background
    /// of the text when it is always displayed next to the knob.
    /// </summary>
    public Brush AlwaysShowTextBackground
    {
        // Registered with AffectsRender and defaulting to Transparent.
        get { return (Brush)GetValue(AlwaysShowTextBackgroundProperty); }
        set { SetValue(AlwaysShowTextBackgroundProperty, value); }
    }

    /// <summary>
    /// Gets or sets the <see cref="T:System.Windows.Media.Brush" /> to be used for the BorderBrush
    /// of the text when it is always displayed next to the knob.
    /// </summary>
    public Brush AlwaysShowTextBorderBrush
    {
        get { return (Brush)GetValue(AlwaysShowTextBorderBrushProperty); }
        set { SetValue(AlwaysShowTextBorderBrushProperty, value); }
    }

    /// <summary>
    /// Gets or sets whether the switch should always show the displayed text next to the
    /// knob. By default the text is only visible when the knob is moving across.
    /// </summary>
    public bool AlwaysShowText
    {
        // This defaults to false. Its metadata has no AffectsRender flag.
        get { return (bool)GetValue(AlwaysShowTextProperty); }
        set { SetValue(AlwaysShowTextProperty, value); }
    }

    /// <summary>
    /// Gets or sets the text to be displayed on the positive state of the switch.
    /// </summary>
    public string PositiveText
    {
        // This defaults to "1", and NegativeText defaults to "0".
        get { return (string)GetValue(PositiveTextProperty); }
        set { SetValue(PositiveTextProperty, value); }
    }

    /// <summary>
    /// Gets or sets the text to be displayed on the mismatch state of the switch.
    /// </summary>
    public string MismatchText
    {
        // This defaults to null, and it is registered with plain PropertyMetadata, without
        // AffectsRender.
        get { return (string)GetValue(MismatchTextProperty); }
        set { SetValue(MismatchTextProperty, value); }
    }

    /// <summary>
    /// Gets or sets the <see cref="T:System.Windows.Media.Brush" /> to be used for the Mismatch background.
    /// </summary>
    public Brush MismatchBackground
    {
        // This defaults to null, unlike the Positive and Negative backgrounds, which default to
        // Transparent.
        get { return (Brush)GetValue(MismatchBackgroundProperty); }
        set { SetValue(MismatchBackgroundProperty, value); }
    }

    /// <summary>
    /// Gets or sets the text to be displayed on the negative state of the switch
    /// </summary>
    public string NegativeText
    {
        get { return (string)GetValue(NegativeTextProperty); }
        set { SetValue(NegativeTextProperty, value); }
    }

    /// <summary>
    /// Gets or sets the <see cref="T:System.Windows.CornerRadius" /> of the switch.
    /// </summary>
    public CornerRadius CornerRadius
    {
        get { return (CornerRadius)GetValue(CornerRadiusProperty); }
        set { SetValue(CornerRadiusProperty, value); }
    }

    /// <summary>
    /// Gets or sets the <see cref="T:DalroVio.Controls.Enums.SwitchType" /> of the switch.
    /// </summary>
    public SwitchType SwitchType
    {
        // This defaults to SwitchType.Default and re-renders the control when changed.
        get { return (SwitchType)GetValue(SwitchTypeProperty); }
        set { SetValue(SwitchTypeProperty, value); }
    }

    /// <summary>
    /// Initializes the <see cref="T:DalroVio.Controls.Switch" /> class.
    /// </summary>
    static Switch()
    {
        // Without this override the control would keep the ToggleButton default style key and take
        // the ToggleButton template. Keying the style to typeof(Switch) makes WPF look up the
        // theme style defined for Switch.
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Switch), new FrameworkPropertyMetadata(typeof(Switch)));
    }
}
