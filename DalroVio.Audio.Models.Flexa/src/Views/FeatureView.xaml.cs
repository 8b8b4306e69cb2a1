/*
 * Code-behind for a view that derives from ContentPresenter rather than from a control; its
 * constructor only loads the XAML. As a ContentPresenter, it displays whatever Content or template
 * it is given.
 */
namespace DalroVio.Audio.Models.Flexa.Views
{
    using System.Windows;
    using System.Windows.Controls;

    using DalroVio.Audio.Common.Flexa.Enum;
    using DalroVio.Audio.Common.Flexa.Response;
    using DalroVio.Audio.Models.Flexa.Configurator.Converters;
    using DalroVio.Audio.Models.Flexa.Configurator.Enums;
    using DalroVio.Audio.Models.Flexa.Configurator.Properties;
    using DalroVio.Audio.Models.Flexa.ViewModel;
    using DalroVio.Controls;
    using DalroVio.Functional;
    using DalroVio.MVVM;

    public partial class FeatureView : ContentPresenter
    {
        public FeatureView()
        {
            InitializeComponent();
        }
    }
}
