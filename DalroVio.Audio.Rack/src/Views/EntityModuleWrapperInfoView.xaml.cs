/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Rack.Views
{
    /// <summary>
    /// Interaction logic for EntityModuleWrapperInfoView.xaml
    /// </summary>
    public partial class EntityModuleWrapperInfoView : UserControl
    {
        public EntityModuleWrapperInfoView()
        {
            InitializeComponent();
        }
    }
}
