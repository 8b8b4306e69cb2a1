/*
 * Exported code-behind for the tool properties control; it implements no IDisplayConfiguration and
 * only loads its XAML.
 */
using System.Windows;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties
{
    /// <summary>
    /// Interaction logic for ToolProperties.xaml
    /// </summary>
    [Export]
    public partial class ToolProperties : UserControl
    {

        public ToolProperties()
        {
            InitializeComponent();
        }


    }
}
