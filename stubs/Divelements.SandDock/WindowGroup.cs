// Stand-in for Divelements.SandDock.WindowGroup: the tabbed group a docked window sits in; pinning applies to the group.
using System.Windows;
using System.Windows.Controls;

namespace Divelements.SandDock
{
    public class WindowGroup : ItemsControl
    {
        public static readonly DependencyProperty PinnedProperty =
            DependencyProperty.Register(nameof(Pinned), typeof(bool), typeof(WindowGroup), new FrameworkPropertyMetadata(true));

        public bool Pinned
        {
            get { return (bool)GetValue(PinnedProperty); }
            set { SetValue(PinnedProperty, value); }
        }
    }
}
