using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Represents the output eq view.
    /// </summary>
    public partial class OutputEqView : UserControl
    {
    }
}
