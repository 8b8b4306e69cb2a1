/*
 * A WPF control holding only a bindable selection flag; changing the flag forces a re-render.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Controls
{
    public class NoneItem : Control
    {
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            nameof(IsSelected),
            typeof(bool),
            typeof(NoneItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public bool IsSelected
        {
            get => (bool)this.GetValue(IsSelectedProperty);
            set => this.SetValue(IsSelectedProperty, value);
        }

        static NoneItem()
        {
            // Makes WPF look up a theme style keyed to NoneItem, which must supply the control's
            // template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NoneItem), new FrameworkPropertyMetadata(typeof(NoneItem)));
        }
    }
}
