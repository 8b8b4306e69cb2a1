/*
 * A HeaderedContentControl with a bindable IsSelected flag that defaults to false. It resolves its
 * default style under its own type instead of inheriting its base class's style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Controls
{
    public class SelectableHeaderedContentControl : HeaderedContentControl
    {
         public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
         public static readonly DependencyProperty IsSelectedProperty=
             DependencyProperty.Register("IsSelected", typeof(bool), typeof(SelectableHeaderedContentControl), new PropertyMetadata(false));

        static SelectableHeaderedContentControl()
        {
           // Without this override, WPF would apply the HeaderedContentControl theme style to this
           // type.
           DefaultStyleKeyProperty.OverrideMetadata(typeof(SelectableHeaderedContentControl), new FrameworkPropertyMetadata(typeof(SelectableHeaderedContentControl)));
        }
    }
}
