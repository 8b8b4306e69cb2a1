/*
 * Code-behind for the Preset view; its constructor only calls InitializeComponent to load the
 * XAML, adding no further logic.
 */
using DalroVio.Audio.Entities;
using DalroVio.Controls;
using DalroVio.Controls.Events;
using System.Windows.Controls;
using System.Windows;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using DalroVio.Windows;

namespace Armonia.Workspace.Views.RubberBand.Config;

public partial class Preset : UserControl
{
    public Preset()
    {
        InitializeComponent();
    }
}
