/*
 * Passes a selection change on to HarmonicsViewModel.UpdateForm, but only once the control has
 * loaded and its DataContext is that view model.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.Flexa.ViewModels;

namespace DalroVio.Audio.Models.Flexa.Views.Controls
{
  public partial class HarmonicsControl : UserControl
  {
    public HarmonicsControl()
    {
      this.InitializeComponent();
    }

    private void PresetHarm_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Selection changes raised while the markup is still being built, before IsLoaded is true,
      // are ignored so that UpdateForm does not run during setup.
      if (!this.IsLoaded)
        return;

      if (!(this.DataContext is HarmonicsViewModel dataContext))
        return;

      dataContext.UpdateForm();
    }
  }
}
