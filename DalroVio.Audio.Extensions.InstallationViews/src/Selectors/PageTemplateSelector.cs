/*
 * Chooses the WPF DataTemplate for an item by its runtime type, taking Page and PagesFolder
 * templates from the PageTemplate.Istance resource lookup by key. A single shared selector is
 * exposed through Istance.
 */
using DalroVio.Audio.Extensions.InstallationViews.Themes;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;
using System.Windows;
using System.Windows.Controls;
using Page = DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.Page;

namespace DalroVio.Audio.Extensions.InstallationViews.Selectors
{
    /*========================================================================*/
    public class PageTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The constructor is private, so Istance is the only way to get a selector.
        /// </summary>
        private PageTemplateSelector()
        {

        }

        /*====================================================================*/
        private static PageTemplateSelector m_istance;
        /*====================================================================*/
        public static PageTemplateSelector Istance
        {
            get
            {
                // The selector is created on first access and the same instance is returned
                // afterwards.
                return m_istance ?? (m_istance = new PageTemplateSelector());
            }
        }


        /*====================================================================*/
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Page is tested before PagesFolder. The as-casts yield null when a key's resource is
            // not a DataTemplate.
            if (item is Page)
                return  PageTemplate.Istance["DATA_Page"] as DataTemplate;
            else if (item is PagesFolder)
                return PageTemplate.Istance["DATA_PagesFolder"] as DataTemplate;
            // Items of any other type get null, so no template is chosen here.
            return null;
        }
        /*====================================================================*/
    }
    /*========================================================================*/
}
