using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Represents the way output view.
    /// </summary>
    public partial class WayOutputView : UserControl
    {
    }
}
