/*
 * Loads its XAML through a lazily created shared instance, and toggles any ToggleButton that
 * receives a left-button press.
 */
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DalroVio.Windows.Extensions;
using System.Windows.Controls;
using System.Windows;

namespace Armonia.Workspace.Views.Entity
{
    using DalroVio.Windows.Extensions;

    public partial class ZoneTemplates
    {
        private static ZoneTemplates m_istance;

        public static ZoneTemplates Istance => m_istance ?? (m_istance = new ZoneTemplates());

        private ZoneTemplates()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Flips IsChecked by hand and marks the press handled so that handlers which skip handled
        /// events do not act on it again. A non-ToggleButton sender is ignored. A null IsChecked
        /// stays null under the lifted ! operator.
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
