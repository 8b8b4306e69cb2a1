using System.Windows;
using System.Windows.Controls;
using DalroVio.Common.Extensions;
using Armonia.UI.Views.Entity;
using Armonia.UI.ViewModels.Base;
using Armonia.UI.ViewModels.Class;

namespace Armonia.UI.Views.Shell
{
    public partial class EntityViewShellPane : UserControl
    {
        public EntityViewShellPane()
        {
            // Loads the XAML; the pane declares no child elements of its own.
            InitializeComponent();
        }
    }
}
