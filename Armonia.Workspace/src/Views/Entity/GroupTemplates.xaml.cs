/*
 * Loads its XAML through a lazily created shared instance, and toggles any ToggleButton that
 * receives a left-button press.
 */
namespace Armonia.Workspace.Views.Entity
{
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    using DalroVio.Windows.Extensions;

    public partial class GroupTemplates
    {
        private static GroupTemplates m_istance;

        public static GroupTemplates Istance => m_istance ?? (m_istance = new GroupTemplates());

        private GroupTemplates()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Flips IsChecked by hand, then marks the press handled so that handlers which skip
        /// handled events do not act on it again. If sender is not a ToggleButton, the event is
        /// left untouched. A null IsChecked stays null, because the lifted ! operator returns null
        /// for null.
        /// </summary>
        private void UIElement_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is ToggleButton toggleButton))
            {
                return;
            }

            toggleButton.IsChecked = !toggleButton.IsChecked;
            e.Handled = true;
        }
    }
}
