/*
 * Extends the WPF context menu by loading its own XAML, defining an attached integer Priority that
 * any element can carry, and reporting no UI parent while in design mode.
 */
namespace Armonia.UI.Views.ContextMenu
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class ContextMenu : System.Windows.Controls.ContextMenu
    {
        public ContextMenu()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Registered as attached, so it can be set on any DependencyObject, not just this menu; it
        /// reads as 0 where never set.
        /// </summary>
        public static readonly DependencyProperty PriorityProperty =
            DependencyProperty.RegisterAttached("Priority", typeof(int), typeof(ContextMenu), new FrameworkPropertyMetadata(0));

        [System.Windows.AttachedPropertyBrowsableForType(typeof(System.Windows.DependencyObject))]
        public static int GetPriority(System.Windows.DependencyObject obj)
        {
            return (int)obj.GetValue(PriorityProperty);
        }

        public static void SetPriority(System.Windows.DependencyObject obj, int value)
        {
            obj.SetValue(PriorityProperty, value);
        }

        protected override System.Windows.DependencyObject GetUIParentCore()
        {
            // In design mode this returns null, so the menu has no UI parent there; at runtime the
            // base class's parent lookup is used.
            return System.ComponentModel.DesignerProperties.GetIsInDesignMode(this) ? null : base.GetUIParentCore();
        }
    }
}
