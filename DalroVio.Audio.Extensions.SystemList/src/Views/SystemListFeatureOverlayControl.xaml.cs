/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.SystemList.Views;

public partial class SystemListFeatureOverlayControl : UserControl
{
    public SystemListFeatureOverlayControl()
    {
        this.InitializeComponent();
    }
}
