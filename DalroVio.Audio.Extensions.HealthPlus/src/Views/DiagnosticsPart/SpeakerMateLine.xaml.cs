/*
 * Code-behind for a WPF user control that only loads its XAML markup, which declares its layout
 * and bindings.
 */
#region

using System.Windows.Controls;
using DalroVio.Audio.Windows.RoutingLayout;

#endregion

namespace DalroVio.Audio.Extensions.HealthPlus.Views.DiagnosticsPart;

/// <summary>
///     Interaction logic for SpeakerMateLine.xaml
/// </summary>
public partial class SpeakerMateLine : System.Windows.Controls.UserControl
{
    public SpeakerMateLine()
    {
        // Builds the control's visual tree from its markup.
        InitializeComponent();
    }
}
