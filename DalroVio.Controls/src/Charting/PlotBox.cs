/*
 * ListBox for plots whose default items panel is a Plot2DPanel and whose item containers are
 * PlotBoxItem. Its read-only Bounds is written only through the internal _SetBounds, which the
 * panel calls when its own bounds change.
 */
namespace DalroVio.Controls.Charting
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Encapsulate a single or multiple Plot2D.
    /// </summary>
    public class PlotBox : ListBox
    {
        private static readonly DependencyPropertyKey BoundsPropertyKey = DependencyProperty.RegisterReadOnly("Bounds", typeof(Rect), typeof(PlotBox), new FrameworkPropertyMetadata(Rect.Empty));
        public static readonly DependencyProperty BoundsProperty = BoundsPropertyKey.DependencyProperty;

        static PlotBox()
        {
            // The template is sealed so the single instance can serve as the default ItemsPanel of
            // every PlotBox.
            ItemsPanelTemplate template = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Plot2DPanel)));
            template.Seal();
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PlotBox), new FrameworkPropertyMetadata(typeof(PlotBox)));
            ItemsPanelProperty.OverrideMetadata(typeof(PlotBox), new FrameworkPropertyMetadata(template));
        }

        public Rect Bounds
        {
            get { return (Rect)GetValue(BoundsProperty); }
            private set { SetValue(BoundsPropertyKey, value); }
        }

        /// <summary>
        /// Internal setter reached from Plot2DPanel, so Bounds stays read-only to other callers.
        /// </summary>
        internal void _SetBounds(Rect value)
        {
            Bounds = value;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new PlotBoxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // A PlotBoxItem item serves as its own container; any other item is wrapped in a new
            // PlotBoxItem.
            return item is PlotBoxItem;
        }
    }
}
