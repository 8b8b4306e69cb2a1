// Stand-in for Divelements.SandRibbon.Ribbon: the ribbon, a tab control whose tabs hold the ribbon's groups,
// with a quick access toolbar shown above or below it and a minimized state in which only the tab headers show.
// Its commands minimize/restore it and move the quick access toolbar.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Divelements.SandRibbon
{
    public class Ribbon : TabControl
    {
        public static readonly DependencyProperty IsMinimizedProperty =
            DependencyProperty.Register("IsMinimized", typeof(bool), typeof(Ribbon), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsMinimizedChanged));

        public static readonly DependencyProperty ToolBarProperty =
            DependencyProperty.Register("ToolBar", typeof(ToolBar), typeof(Ribbon), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ToolBarPositionProperty =
            DependencyProperty.Register("ToolBarPosition", typeof(ToolBarPosition), typeof(Ribbon), new FrameworkPropertyMetadata(ToolBarPosition.Above));

        public static readonly DependencyProperty AllowCustomizeProperty =
            DependencyProperty.Register("AllowCustomize", typeof(bool), typeof(Ribbon), new FrameworkPropertyMetadata(true));

        public static readonly RoutedCommand ToggleMinimizeCommand = new RoutedCommand("ToggleMinimize", typeof(Ribbon));

        public static readonly RoutedCommand ShowToolBarAboveRibbonCommand = new RoutedCommand("ShowToolBarAboveRibbon", typeof(Ribbon));

        public static readonly RoutedCommand ShowToolBarBelowRibbonCommand = new RoutedCommand("ShowToolBarBelowRibbon", typeof(Ribbon));

        private readonly RibbonLanguageStrings m_LanguageStrings = new RibbonLanguageStrings();

        static Ribbon()
        {
            CommandManager.RegisterClassCommandBinding(typeof(Ribbon), new CommandBinding(ToggleMinimizeCommand, (s, e) =>
            {
                ((Ribbon)s).ToggleMinimize();
                e.Handled = true;
            }));
            CommandManager.RegisterClassCommandBinding(typeof(Ribbon), new CommandBinding(ShowToolBarAboveRibbonCommand, (s, e) =>
            {
                ((Ribbon)s).ToolBarPosition = ToolBarPosition.Above;
                e.Handled = true;
            }, (s, e) =>
            {
                e.CanExecute = ((Ribbon)s).ToolBar != null;
                e.Handled = true;
            }));
            CommandManager.RegisterClassCommandBinding(typeof(Ribbon), new CommandBinding(ShowToolBarBelowRibbonCommand, (s, e) =>
            {
                ((Ribbon)s).ToolBarPosition = ToolBarPosition.Below;
                e.Handled = true;
            }, (s, e) =>
            {
                e.CanExecute = ((Ribbon)s).ToolBar != null;
                e.Handled = true;
            }));
        }

        /// <summary>
        /// When true only the tab headers show; the selected tab's groups are hidden.
        /// </summary>
        public bool IsMinimized
        {
            get { return (bool)GetValue(IsMinimizedProperty); }
            set { SetValue(IsMinimizedProperty, value); }
        }

        /// <summary>
        /// The quick access toolbar; null when the ribbon has none.
        /// </summary>
        public ToolBar ToolBar
        {
            get { return (ToolBar)GetValue(ToolBarProperty); }
            set { SetValue(ToolBarProperty, value); }
        }

        public ToolBarPosition ToolBarPosition
        {
            get { return (ToolBarPosition)GetValue(ToolBarPositionProperty); }
            set { SetValue(ToolBarPositionProperty, value); }
        }

        /// <summary>
        /// Whether the user may choose the items of the quick access toolbar.
        /// </summary>
        public bool AllowCustomize
        {
            get { return (bool)GetValue(AllowCustomizeProperty); }
            set { SetValue(AllowCustomizeProperty, value); }
        }

        public RibbonLanguageStrings LanguageStrings
        {
            get { return m_LanguageStrings; }
        }

        public void ToggleMinimize()
        {
            IsMinimized = !IsMinimized;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            UpdateSelectedContentVisibility();
        }

        private static void OnIsMinimizedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Ribbon)d).UpdateSelectedContentVisibility();
        }

        /// <summary>
        /// The tab control's template shows the selected tab's content in PART_SelectedContentHost.
        /// </summary>
        private void UpdateSelectedContentVisibility()
        {
            var host = GetTemplateChild("PART_SelectedContentHost") as UIElement;
            if (host != null)
            {
                host.Visibility = IsMinimized ? Visibility.Collapsed : Visibility.Visible;
            }
        }
    }
}
