/*
 * Code-behind for a shared resource dictionary that handles inline renaming of a breadcrumb item's
 * name. A single click on a name border selects the item through the enclosing
 * PageBreadcrumbNavigator. A double click switches the inner TextBox into edit mode. Losing focus
 * on either the border or the text box restores read-only display.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using DalroVio.Windows;
using DalroVio.Audio.Extensions.InstallationViews.Controls;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using Armonia.UI.Shell;
using DalroVio.Controls;

namespace DalroVio.Audio.Extensions.InstallationViews.Themes
{
    public partial class PageTemplate : ResourceDictionary
    {
        private static PageTemplate m_istance;
        private object m_lastSelected;
        private bool m_pendingChanges;

        /// <summary>
        /// The instance is created on first access and reused, so m_lastSelected and
        /// m_pendingChanges are shared by every use of the dictionary.
        /// </summary>
        public static PageTemplate Istance => m_istance ?? (m_istance = new PageTemplate());

        private PageTemplate()
        {
            InitializeComponent();
        }

        #region Event handlers

        private void onNamePreviewMouseLeftButtonDown(
            object sender,
            MouseButtonEventArgs e)
        {
            //L'evento deve essere annullato se il focus e' nel pulsante di rimozione
            if (e.OriginalSource is Border borderSource && borderSource.Name.Equals("BorderIcon") || e.Source is PlainToggleButton)
                return;

            // Clicking a different border clears the pending-edit flag, so the new item starts in
            // selection mode.
            if (m_lastSelected != sender)
            {
                m_pendingChanges = false;
                m_lastSelected = sender;
            }

            var inputText = (sender as Border).FindChild<TextBox>();
            if (inputText is null)
                return;

            // The TextBox becomes hit-testable so it can take clicks and focus, and
            // onNameLostFocus turns this off again.
            inputText.IsHitTestVisible = true;
            // A first click only selects. A second click enters editing unless an edit is already
            // open or the shell locks interaction.
            if (e.ClickCount == 1 && !m_pendingChanges)
            {
                //Seleziona l'oggetto corrente
                var selectedFolder = inputText.DataContext as ICanBeInFolder;
                var view = inputText.FindParent<PageBreadcrumbNavigator>();
                if (view?.Navigator is null)
                    return;

                if (inputText.IsReadOnly)
                    view.Navigator.SelectItem(selectedFolder);
            }
            else if (!m_pendingChanges && !IoC.Get<IShell>().LockUserInteraction)
            {
                // These layout values are the inverse of those restored in onNameLostFocus.
                inputText.Padding = new Thickness(0);
                inputText.Margin = new Thickness(5, 0, 0, 0);
                inputText.IsReadOnly = false;
                m_pendingChanges = true;

                // The caret goes to the end, then the whole name is selected so typing replaces
                // it.
                inputText.CaretIndex = inputText.Text.Length;
                inputText.SelectAll();
            }
        }

        private void onNameLostFocus(
            object sender,
            RoutedEventArgs e)
        {
            if (sender is not TextBox textBox)
                return;

            textBox.Padding = new Thickness(5, 0, 0, 0);
            textBox.Margin = new Thickness(0);
            textBox.IsReadOnly = true;
            // Clearing the flag lets a later double click on the same border reopen editing.
            m_pendingChanges = false;
            textBox.IsHitTestVisible = false;
        }

        private void onBorderLostFocus(
            object sender,
            RoutedEventArgs e)
        {
            var inputText = (sender as Border).FindChild<TextBox>();
            if (inputText is null)
                return;

            // Passing the inner TextBox reuses the same reset when focus leaves the border.
            onNameLostFocus(inputText, e);
        }
        #endregion
    }
}
