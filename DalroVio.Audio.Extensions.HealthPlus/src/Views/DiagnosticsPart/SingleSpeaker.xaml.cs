/*
 * Defines two WPF user controls whose visuals come from XAML. SingleSpeaker only loads its markup.
 * SpeakerIconControl adds two bindable dependency properties, a speaker configuration and a count,
 * that its markup or a parent view can bind against.
 */
#region

using System.Windows.Controls;
using DalroVio.Audio.Windows.RoutingLayout;

#endregion

namespace DalroVio.Audio.Extensions.HealthPlus.Views.DiagnosticsPart;

/// <summary>
///     Interaction logic for SingleSpeaker.xaml
/// </summary>
public partial class SingleSpeaker : System.Windows.Controls.UserControl
{
    #region Constructors

    public SingleSpeaker()
    {
        InitializeComponent();
    }

    #endregion
}

/// <summary>
///     Interaction logic for SpeakerIconControl.xaml
/// </summary>
public partial class SpeakerIconControl : System.Windows.Controls.UserControl
{
    #region Dependency Properties

    /// <summary>
    /// Registers SpeakerPreset with a null default, so an unbound control reads null until a
    /// configuration is set or bound.
    /// </summary>
    public static readonly System.Windows.DependencyProperty SpeakerPresetProperty =
        System.Windows.DependencyProperty.Register(
            nameof(SpeakerPreset),
            typeof(SpeakerConfiguration),
            typeof(SpeakerIconControl),
            new System.Windows.PropertyMetadata(null));

    /// <summary>
    /// Registers Count with default 0; the default must be an int to match the registered type, or
    /// registration throws.
    /// </summary>
    public static readonly System.Windows.DependencyProperty CountProperty =
        System.Windows.DependencyProperty.Register(
            nameof(Count),
            typeof(int),
            typeof(SpeakerIconControl),
            new System.Windows.PropertyMetadata(0));

    #endregion
    #region Constructors

    public SpeakerIconControl()
    {
        InitializeComponent();
    }

    #endregion

    #region Properties

    public SpeakerConfiguration SpeakerPreset
    {
        // Reads and writes through the dependency property system so bindings, styles and defaults
        // apply; keep these wrappers free of extra logic, because XAML and bindings call GetValue
        // and SetValue directly.
        get => (SpeakerConfiguration)GetValue(SpeakerPresetProperty);
        set => SetValue(SpeakerPresetProperty, value);
    }

    public int Count
    {
        get => (int)GetValue(CountProperty);
        set => SetValue(CountProperty, value);
    }

    #endregion
}
