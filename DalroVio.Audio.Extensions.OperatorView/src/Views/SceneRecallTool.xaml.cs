/*
 * Grid-based tool view, exported through MEF as non-shared, that sizes its hosting designer item
 * to its button when the item has no explicit size.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Windows;

namespace DalroVio.Audio.Extensions.OperatorView.Views
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SceneRecallTool : Grid
    {
        public SceneRecallTool()
        {
            InitializeComponent();
        }

        private void Button_OnLoaded(object sender, RoutedEventArgs e)
        {
            var item = VisualTreeHelper.FindParent<DesignerBoxItem>(sender as DependencyObject);
            if (item == null)
                return;

            // Equals is used because NaN == NaN is false. The item is sized only when both Height
            // and Width are unset; if either is set, both are kept.
            if (!double.NaN.Equals(item.Height) || !double.NaN.Equals(item.Width))
                return;

            item.Height = Button.Height;
            item.Width = Button.Width;
        }
    }
}
