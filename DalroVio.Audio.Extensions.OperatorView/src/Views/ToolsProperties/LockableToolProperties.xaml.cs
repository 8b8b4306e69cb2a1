/*
 * Exported code-behind for the editor marked IDisplayConfiguration<IAmLockable>; the constructor
 * only loads its XAML content.
 */
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties
{
    /// <summary>
    /// Interaction logic for LockableToolProperties.xaml
    /// </summary>
    [Export]
    public partial class LockableToolProperties : UserControl, IDisplayConfiguration<IAmLockable>
    {
        public LockableToolProperties()
        {
            InitializeComponent();
        }
    }
}
