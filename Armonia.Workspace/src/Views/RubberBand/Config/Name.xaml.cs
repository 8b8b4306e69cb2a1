/*
 * Code-behind for the Name view; it only runs InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Config;

public partial class Name : UserControl
{
    public Name()
    {
        InitializeComponent();
    }
}
