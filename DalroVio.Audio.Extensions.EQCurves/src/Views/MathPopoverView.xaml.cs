using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.EQCurves.Views
{
    /// <summary>
    /// The view of the math popover (ViewModels.MathPopoverViewModel): the curves to combine, the
    /// operation and its settings; the math wrapper template selector looks its templates up here.
    /// </summary>
    public partial class MathPopoverView : UserControl
    {
        public MathPopoverView()
        {
            InitializeComponent();
        }
    }
}
