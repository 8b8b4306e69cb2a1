using Caliburn.Micro;
using DalroVio.Audio.Entities.AutoTests;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.Views.TemplateSelectors;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for OutputLimitersView.xaml
    /// </summary>
    public partial class OutputLimitersView : UserControl
    {
    }
}
