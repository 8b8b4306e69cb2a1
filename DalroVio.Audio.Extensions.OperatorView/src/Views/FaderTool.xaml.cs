/*
 * Code-behind for a MEF-exported fader view, with a new instance per import, whose two Loaded
 * handlers work on the enclosing DesignerBoxItem. One gives the box to the view model's Orienter,
 * and the other sizes an unsized box from the fader.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Windows;

namespace DalroVio.Audio.Extensions.OperatorView.Views
{
    /// <summary>
    ///     Logica di interazione per FaderTool.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class FaderTool
    {
        /// <summary>
        ///     Constructor for the Design Instance.
        /// </summary>
        public FaderTool()
        {
            InitializeComponent();
        }

        private void FaderTool_OnLoaded(Object sender, RoutedEventArgs e)
        {
            // The Orienter is reached only when the DataContext is a ViewModels.FaderTool; with
            // any other DataContext nothing happens.
            ViewModels.FaderTool viewModel = DataContext as ViewModels.FaderTool;
            if (viewModel == null)
                return;

            DesignerBoxItem designerBoxItem = this.FindParent<DesignerBoxItem>();
            if (designerBoxItem == null)
                return;

            // The Orienter gets the container itself rather than the view.
            viewModel.Orienter.SetContainer(designerBoxItem);
        }

        private void Fader_OnLoaded(Object sender, RoutedEventArgs e)
        {
            DesignerBoxItem designerBoxItem = (sender as DependencyObject).FindParent<DesignerBoxItem>();
            // double.NaN.Equals is true for NaN, unlike ==, so only a box with both Height and
            // Width unset is resized.
            if (designerBoxItem == null ||
                !double.NaN.Equals(designerBoxItem.Height) || !double.NaN.Equals(designerBoxItem.Width))
                return;

            // These are the fader's declared sizes; if they are NaN, the box stays unsized.
            designerBoxItem.Height = fader.Height;
            designerBoxItem.Width = fader.Width;
        }
    }
}
