/*
 * Code-behind for a standalone view host control; the constructor only builds it from its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Images;

namespace Armonia.Workspace.Views.RubberBand.Design.PhysicalControls;

/// <summary>
/// Interaction logic for ViewHostStandalone.xaml
/// </summary>
public partial class ViewHostStandalone : UserControl
{
    public ViewHostStandalone()
    {
        InitializeComponent();
    }
}
