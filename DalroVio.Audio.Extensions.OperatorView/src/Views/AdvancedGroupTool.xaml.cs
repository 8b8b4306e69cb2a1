/*
 * Code-behind for a MEF-exported view, with a new instance per import, that on load sizes its
 * enclosing designer box to the Grid's rendered size if the box has no size yet.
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
    public partial class AdvancedGroupTool
    {

        /// <summary>
        ///     Constructor for the Design Instance.
        /// </summary>
        public AdvancedGroupTool()
        {
            InitializeComponent();
        }

        private void Grid_OnLoaded(Object sender, RoutedEventArgs e)
        {
            DesignerBoxItem designerBoxItem = (sender as DependencyObject).FindParent<DesignerBoxItem>();
            // double.NaN.Equals is true for NaN, unlike ==, so the handler returns unless both
            // Height and Width are still NaN (unset).
            if (designerBoxItem == null ||
                !double.NaN.Equals(designerBoxItem.Height) || !double.NaN.Equals(designerBoxItem.Width))
                return;

            // ActualHeight and ActualWidth hold the laid-out size.
            designerBoxItem.Height = Grid.ActualHeight;
            designerBoxItem.Width = Grid.ActualWidth;
        }
    }
}
