/*
 * Code-behind for the Input user control; its constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Armonia.UI.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using DalroVio.Controls;
using DalroVio.Controls.Events;

namespace Armonia.Workspace.Views.RubberBand.Config;

public partial class Input : UserControl
{
    public Input()
    {
        InitializeComponent();
    }
}
