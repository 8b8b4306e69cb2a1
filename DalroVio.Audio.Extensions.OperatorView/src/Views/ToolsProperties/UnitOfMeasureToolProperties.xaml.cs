/*
 * Exported code-behind for the editor marked IDisplayConfiguration<IHaveUnitOfMeasureProperty>;
 * its constructor only loads the XAML content.
 */
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties
{
    /// <summary>
    /// Interaction logic for UnitOfMeasureToolProperties.xaml
    /// </summary>
    [Export]
    public partial class UnitOfMeasureToolProperties : UserControl, IDisplayConfiguration<IHaveUnitOfMeasureProperty>
    {
        public UnitOfMeasureToolProperties()
        {
            InitializeComponent();
        }
    }
}
