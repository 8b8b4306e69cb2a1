/*
 * UserControl with three boolean dependency properties, each false by default and registered
 * without a change callback. Setting one only stores the value for bindings, styles or triggers to
 * read. The constructor only loads the content defined in markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.Controls;

public partial class EthPortsControl : UserControl
{
    /// <summary>
    /// With no callback in the metadata, the code-behind runs nothing on change; any visible effect
    /// has to come from markup that reads the value.
    /// </summary>
    public static readonly DependencyProperty HideSelectionProperty = DependencyProperty.Register("HideSelection",
        typeof(bool), typeof(EthPortsControl),
        new PropertyMetadata(false));

    public static readonly DependencyProperty ShowBubblesProperty = DependencyProperty.Register("ShowBubbles",
        typeof(bool), typeof(EthPortsControl),
        new PropertyMetadata(false));

    public static readonly DependencyProperty ShowWifiProperty = DependencyProperty.Register("ShowWifi",
        typeof(bool), typeof(EthPortsControl),
        new PropertyMetadata(false));

    public bool HideSelection
    {
        get => (bool)GetValue(HideSelectionProperty);
        set => SetValue(HideSelectionProperty, value);
    }

    public bool ShowBubbles
    {
        get => (bool)GetValue(ShowBubblesProperty);
        set => SetValue(ShowBubblesProperty, value);
    }

    public bool ShowWifi
    {
        get => (bool)GetValue(ShowWifiProperty);
        set => SetValue(ShowWifiProperty, value);
    }

    public EthPortsControl()
    {
        InitializeComponent();
    }
}
