#region

using System.Windows.Controls;

#endregion

namespace DalroVio.Audio.Extensions.HealthPlus.Views.DiagnosticsPart.SingleSpeakerMate;

/// <summary>
///     Logica di interazione per SingleSpeakerMate.Details.xaml
/// </summary>
public partial class Details : System.Windows.Controls.UserControl
{
    public Details()
    {
        // Builds the details view from XAML. This class adds no behaviour of its own.
        InitializeComponent();
    }
}
