/*
 * A WPF user control that builds its XAML-defined content on construction and then listens for its
 * data context being set or replaced.
 */
using System.ComponentModel;
using System.Security;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Base
{
    public partial class FlexaLoginControl : UserControl
    {
        public FlexaLoginControl()
        {
            InitializeComponent();
            // The handler runs on each later DataContext change, including a value inherited from
            // a parent element.
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void OnModulePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void AddItem(object item) {}
    }
}
