using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Windows.Rooms;
using DalroVio.Windows;
using DalroVio.Controls;
using Caliburn.Micro;
using Armonia.UI.Shell;
using Armonia.Workspace.Controls;

namespace Armonia.Workspace.Themes
{
    /// <summary>
    /// Interaction logic for RoomTemplate.xaml
    /// </summary>
    public partial class RoomTemplate
    {
        static RoomTemplate m_istance;

        public static RoomTemplate Istance
        {
            get { return m_istance ?? (m_istance = new RoomTemplate()); }
        }

        RoomTemplate()
        {
            InitializeComponent();
        }

        object m_lastSelected;
        bool m_pendingChanges;

        /// <summary>
        /// The first click selects the room, a later click or a double click makes the name
        /// editable, and losing focus ends editing.
        /// </summary>
        void onNamePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // If a mouse down on the border, or the icon, or any toggle button occurs, then just return.
            // Skip the modifications needed while the textbox is getting edited.
            var sorce = e.OriginalSource as Border;
            if (
                (sorce != null && sorce.Name.Equals("BorderIcon")) ||
                e.Source is PlainToggleButton
                )
                return;

            // Moving to a different breadcrumb item drops the edit state that belonged to the
            // previous item.
            if (m_lastSelected != sender)
            {
                m_pendingChanges = false;
                m_lastSelected = sender;
            }

            TextBox textbox = VisualTreeHelper.FindChild<TextBox>(sender as Border);
            if (textbox == null) return;

            // The TextBox is hit-testable only while an interaction is in progress;
            // onNameLostFocus turns this off again.
            textbox.IsHitTestVisible = true;

            // If it is a single click, then selecting the RoomBreadcrumbItem is the only valid option, don't make the TextBox editable.
            if (e.ClickCount == 1 && !m_pendingChanges)
            {
                var item = textbox.DataContext as BaseRoom;
                
                RoomBreadcrumbNavigator navigator =
                VisualTreeHelper.FindParent<RoomBreadcrumbNavigator>(textbox);

                if (navigator == null || navigator.Navigator == null) return;
                // Selection only happens while the name is not being edited, so a click inside the
                // text being edited does not navigate.
                if (textbox.IsReadOnly) navigator.Navigator.SelectItem(item);
            }
            /* Else on the other clicks, make textbox editable. 
             * And then if there's no pending changes, allow change.
             * Otherwise, wait until text focus is lost.
             */
            else
            {
                // Editing is refused while the shell locks user interaction, or while an edit is
                // already open.
                if (!m_pendingChanges && !IoC.Get<IShell>().LockUserInteraction)
                {
                    // Padding is moved into the margin so the text stays in place when the box
                    // becomes editable; onNameLostFocus reverses this swap.
                    textbox.Padding = new Thickness(0);
                    textbox.Margin = new Thickness(5, 0, 0, 0);
                    textbox.IsReadOnly = false;
                    m_pendingChanges = true;
                    // The caret is set first and then all text is selected, so typing replaces the
                    // whole name.
                    textbox.CaretIndex = textbox.Text.Length;
                    textbox.SelectAll();
                }
            }
        }

        void onNameLostFocus(object sender, RoutedEventArgs e)
        {
            var textbox = sender as TextBox;
            if (textbox == null) return;

            textbox.Padding = new Thickness(5, 0, 0, 0);
            textbox.Margin = new Thickness(0);
            textbox.IsReadOnly = true;
            m_pendingChanges = false;
            textbox.IsHitTestVisible = false;
        }

        /// <summary>
        /// Lets focus loss on the border end editing just like focus loss on the TextBox itself.
        /// </summary>
        void onBorderLostFocus(object sender, RoutedEventArgs e)
        {
            var textbox = VisualTreeHelper.FindChild<TextBox>(sender as Border);
            if (textbox == null)
                return;
            onNameLostFocus(textbox, e);
        }
    }
}
