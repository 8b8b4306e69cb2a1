/*
 * Links a meter view to the DesignerBoxItem hosting it once WPF loads it: the box goes to the view
 * model's orienter, and an unsized box takes the voltage meter's size.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Extensions.OperatorView.ViewModels;
using DalroVio.Controls.Designer;
using DalroVio.Windows;
using VuMeterViewModel = DalroVio.Audio.Extensions.OperatorView.ViewModels.VuMeterTool;

namespace DalroVio.Audio.Extensions.OperatorView.Views
{
    [Export()]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class VuMeterTool : Grid
    {
        public VuMeterTool()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Exits without effect if the DataContext is another type or no DesignerBoxItem encloses
        /// the view.
        /// </summary>
        private void VuMeterTool_OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as VuMeterViewModel;
            if (viewModel == null)
            {
                return;
            }

            var container = VisualTreeHelper.FindParent<DesignerBoxItem>(this);
            if (container == null)
            {
                return;
            }
            viewModel.Orienter.SetContainer(container);
        }

        private void VoltageMeter_OnLoaded(object sender, RoutedEventArgs e)
        {
            var box = VisualTreeHelper.FindParent<DesignerBoxItem>(sender as DependencyObject);

            // Equals is used because NaN == NaN is false; only a box with both Height and Width
            // NaN is resized, so sizes already set are kept.
            if (box == null || !(double.NaN.Equals(box.Height) && double.NaN.Equals(box.Width)))
            {
                return;
            }

            box.Height = VoltageMeter.Height;
            box.Width = VoltageMeter.Width;
        }
    }
}
