/*
 * Code-behind for the logging options view; it only loads its XAML, and its class name matches the
 * view model's in the ViewModels.Options namespace.
 */
using Armonia.UI.ViewModels.Options;
using DalroVio.Audio.Features.Monitor.ViewModels.Options;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Features.Monitor.Views.Options
{
    /// <summary>
    /// Interaction logic for LogMeasuresSettingsOptionItem.xaml
    /// </summary>
    public partial class LogMeasuresSettingsOptionItem : UserControl
    {
        public LogMeasuresSettingsOptionItem()
        {
            InitializeComponent();
        }
    }
}
