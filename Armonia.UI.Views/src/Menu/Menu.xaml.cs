/*
 * Defines a menu view that gives any element an integer Priority attached property and reports no
 * UI parent while shown in the designer.
 */
using System.ComponentModel;
using System.Windows;

namespace Armonia.UI.Views.Menu;

public partial class Menu
{
    /// <summary>
    /// Elements that never set Priority read 0.
    /// </summary>
    public static readonly DependencyProperty PriorityProperty =
        DependencyProperty.RegisterAttached("Priority", typeof(int), typeof(Menu), new FrameworkPropertyMetadata(0));

    [AttachedPropertyBrowsableForType(typeof(DependencyObject))]
    public static int GetPriority(DependencyObject obj) => (int)obj.GetValue(PriorityProperty);
    public static void SetPriority(DependencyObject obj, int value) => obj.SetValue(PriorityProperty, value);

    public Menu() => InitializeComponent();

    /// <inheritdoc />
    protected override DependencyObject GetUIParentCore()
    {
        // In design mode no UI parent is returned; otherwise the base lookup decides.
        return DesignerProperties.GetIsInDesignMode(this) == false ? base.GetUIParentCore() : null;
    }
}
