/*
 * A base WPF control for a layer view. It offers a reset command that asks for confirmation and
 * then resets the layer taken from DataContext. The command stays disabled unless a subclass
 * overrides CanResetLayer. Loaded and Unloaded are forwarded to virtual hooks.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows;
using DalroVio.Windows.Input;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Audio.Controls.Controls
{
  public class BaseLayerControl : UserControl, INotifyPropertyChanged
  {
    #region Public Properties and Indexers

    public ICommand ResetLayerCommand
    {
      // A new command is built on each get, and its can-execute delegate returns false unless
      // overridden.
      get { return new DelegateCommand(innerResetLayer, CanResetLayer); }
    }

    #endregion Public Properties and Indexers

    #region Methods

    private void innerResetLayer()
    {
      var message = LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmResetLayer);
      if (IoC.Get<ShowMessageBox>().Invoke(message, "Reset", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
        ResetLayer();
    }

    protected virtual bool CanResetLayer()
    {
      return false;
    }

    protected virtual void ResetLayer()
    {
      GetLayer().Reset();
    }
    #endregion Methods

    public BaseLayerControl()
    {
      Loaded += OnControlLoaded;
      Unloaded += OnControlUnloaded;
    }

    protected virtual void OnControlUnloaded(object sender, RoutedEventArgs e)
    {
    }

    protected virtual void OnControlLoaded(object sender, RoutedEventArgs e)
    {
    }

    protected virtual ILayer GetLayer()
    {
      // Returns null when DataContext is not an ILayer.
      return DataContext as ILayer;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
      var handler = PropertyChanged;
      if (handler != null)
        handler(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
