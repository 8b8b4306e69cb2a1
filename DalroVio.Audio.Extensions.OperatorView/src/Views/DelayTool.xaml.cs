/*
 * Code-behind for a MEF-exported view, with a new instance per import, that on load gives an
 * unsized enclosing designer box the NumericEditor's size.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Windows;

namespace DalroVio.Audio.Extensions.OperatorView.Views
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class DelayTool
    {

        /// <summary>
        ///     Constructor for the Design Instance.
        /// </summary>
        public DelayTool()
        {
            InitializeComponent();
        }

        private void FrameworkElement_OnLoaded(Object sender, RoutedEventArgs e)
        {
            DesignerBoxItem designerBoxItem = (sender as DependencyObject).FindParent<DesignerBoxItem>();
            // double.NaN.Equals is true for NaN, unlike ==, so any box with an explicit Height or
            // Width is left as it is.
            if (designerBoxItem == null ||
                !double.NaN.Equals(designerBoxItem.Height) || !double.NaN.Equals(designerBoxItem.Width))
                return;

            // These are the editor's declared Height and Width, not its rendered size; if those
            // are unset, the box stays NaN.
            designerBoxItem.Height = NumericEditor.Height;
            designerBoxItem.Width = NumericEditor.Width;
        }
    }
}
