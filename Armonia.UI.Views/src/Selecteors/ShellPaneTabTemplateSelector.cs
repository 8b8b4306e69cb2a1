/*
 * Chooses a shell pane tab template by type: items that implement IHaveCustomShellTab get
 * CustomTemplate, and all others get DefaultTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using Armonia.UI.Shell;

namespace Armonia.UI.Views.Selecteors
{
    public class ShellPaneTabTemplateSelector : DataTemplateSelector
    {
        #region ========== Properties ==========

        public DataTemplate DefaultTemplate { get; set; }
        public DataTemplate CustomTemplate { get; set; }

        #endregion

        #region ========== Public methods ==========

        /// <summary>
        /// A null item fails the interface test and gets DefaultTemplate; a template property that
        /// was never set yields null.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is IHaveCustomShellTab)
                return CustomTemplate;

            return DefaultTemplate;
        }

        #endregion
    }
}
