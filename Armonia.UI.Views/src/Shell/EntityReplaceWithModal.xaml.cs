/*
 * Code-behind for a WPF window whose content and layout come from its XAML markup.
 */
using System.Windows.Controls;
using System.Windows;

namespace Armonia.UI.Views.Shell
{
    public partial class EntityReplaceWithModal : Window
    {
        public EntityReplaceWithModal()
        {
            // Builds the window's elements from the markup, so it must run before they are used.
            InitializeComponent();
        }
    }
}
