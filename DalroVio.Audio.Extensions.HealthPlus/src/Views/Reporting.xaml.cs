/*
 * Code-behind for the reporting user control; it only loads its XAML markup, and all content comes
 * from that markup.
 */
namespace DalroVio.Audio.Extensions.HealthPlus.Views {
    using System.Windows;
    using System.Windows.Controls;
    using DalroVio.Controls;

    /// <summary>Interaction logic for Reporting.xaml.</summary>
    public partial class Reporting : UserControl {

        #region constructors
        public Reporting() {
            InitializeComponent();
        } //ctor

        #endregion
    } //class
} //ns
