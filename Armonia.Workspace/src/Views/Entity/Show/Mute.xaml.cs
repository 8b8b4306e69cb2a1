using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Views.Entity.Show
{
    /// <summary>
    /// Interaction logic for Mute.xaml
    /// </summary>
    public partial class Mute : ResourceDictionary
    {
    }
}
