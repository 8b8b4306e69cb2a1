using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.EQCurves.Views
{
    /// <summary>
    /// The view of the interactive-tuning pane (ViewModels.EQCurves): the curve list, whose item
    /// templates the template selectors look up in this view's resources.
    /// </summary>
    public partial class EQCurves : UserControl
    {
        public EQCurves()
        {
            InitializeComponent();
        }
    }
}
