using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Windows.ViewModels;
using DalroVio.Windows.Extensions;

namespace Armonia.UI.Views.Selecteors
{
    /// <summary>
    /// Template selector for converting the folder and project templates inside
    /// the application xaml code that cannot have properties.
    /// </summary>
    public class CloudBrowserTemplateSelector : DataTemplateSelector
    {
        #region ========== Public methods ==========

        /// <summary>
        /// Folders and projects get their templates from resources looked up from the container
        /// outward, so each view that hosts the browser must define both keys.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is CloudFolderViewModel)
                return container.TryFindResource<DataTemplate>("FolderTemplate");

            if (item is CloudProjectViewModel)
                return container.TryFindResource<DataTemplate>("ProjectTemplate");

            // Any other item falls back to the default selection, which gives no template.
            return base.SelectTemplate(item, container);
        }

        #endregion
    }
}
