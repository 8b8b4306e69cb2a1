/*
 * Code-behind that only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Entities.Interfaces;
using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Rack.Views
{
    /// <summary>
    /// Interaction logic for EntityCommonWrapperView.xaml
    /// </summary>
    public partial class EntityCommonWrapperView : UserControl
    {
        public EntityCommonWrapperView()
        {
            InitializeComponent();
        }

    }
}
