using DalroVio.Audio.Entities;
using DalroVio.Controls;
using DalroVio.Controls.Base;
using DalroVio.Controls.Events;
using DalroVio.Controls.Special;
using System.Windows.Controls;
using DalroVio.Controls.Events.Args;
using System.Windows;
using Armonia.Workspace.Models.Core;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using DalroVio.Audio.Entities.CoreObjects;
using DalroVio.Entities.Collections;
using DalroVio.MVVM.Windows.Factories;
using DalroVio.Windows;

namespace Armonia.Workspace.Views.RubberBand.Config;

public partial class Preset : UserControl
{
    public Preset()
    {
        // Loads Preset.xaml; the view sets up nothing else in code, so its behaviour comes from
        // markup and DataContext.
        InitializeComponent();
    }
}
