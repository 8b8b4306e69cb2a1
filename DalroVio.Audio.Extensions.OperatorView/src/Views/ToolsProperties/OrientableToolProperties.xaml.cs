/*
 * Exported code-behind for the editor marked IDisplayConfiguration<IAmOrientable>; its constructor
 * only loads the XAML content.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties
{
    /// <summary>
    /// Interaction logic for OrientableToolProperties.xaml
    /// </summary>
    [Export]
    public partial class OrientableToolProperties : UserControl,IDisplayConfiguration<IAmOrientable>
    {
        public OrientableToolProperties()
        {
            InitializeComponent();
        }
    }
}
