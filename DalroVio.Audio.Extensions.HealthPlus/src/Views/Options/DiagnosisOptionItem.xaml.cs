/*
 * Code-behind for an options item user control; the constructor loads the XAML markup and nothing
 * else happens here.
 */
namespace DalroVio.Audio.Extensions.HealthPlus.Views.Options
{
    using System.Windows.Controls;

    /// <summary>Interaction logic for DiagnosisOptionItem.xaml.</summary>
    public partial class DiagnosisOptionItem : UserControl {

        #region constructors
        public DiagnosisOptionItem() {
            InitializeComponent();

        } //ctor

        #endregion

    } //class
} //ns
