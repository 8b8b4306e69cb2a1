using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Armonia.Common;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Entities;

namespace Armonia.RemoteEntitiesList.Views.Selectors
{
    /// <summary>
    /// Remote entities view template selector.
    /// </summary>
    public class RemoteEntitiesViewTemplateSelector : DataTemplateSelector 
    {
        #region Private Static Fields
        private static class Instancer
        {
            /// <summary>
            /// The nested class defers creating the shared instance until Default is first read,
            /// and the runtime makes that creation thread-safe.
            /// </summary>
            internal static readonly RemoteEntitiesViewTemplateSelector _Instance = new RemoteEntitiesViewTemplateSelector() ;
        }

        /// <summary>
        /// Gets the default.
        /// </summary>
        /// <value>The default.</value>
        public static RemoteEntitiesViewTemplateSelector Default { get { return Instancer._Instance ; } }
        #endregion

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate"/> based on custom logic.
        /// </summary>
        /// <returns>
        /// Returns a <see cref="T:System.Windows.DataTemplate"/> or null. The default value is null.
        /// </returns>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        public override DataTemplate SelectTemplate(Object item, DependencyObject container)
        {
            var template = default(DataTemplate) ;
            var key = (String)null ;

            // Groups are tested first; an item matching neither type keeps a null key and falls
            // through to the base selector.
            if (item is CollectionViewGroup)
            {
                key = @"TEMPLATE_Group" ;
            }
            else
            if (item is RemoteEntityWrapper)
            {
                key = @"DATA_DalroVio.Audio.Windows.RemoteEntityWrapper" ;
            }

            if (key != null)
            {
                // Only a FrameworkElement can search resources, so a container of another kind
                // skips the lookup and gets the base result.
                var element = container as FrameworkElement ;
                if (element != null)
                {
                    // TryFindResource returns null for a missing key and the cast yields null for
                    // a non-DataTemplate, so neither throws.
                    template = element.TryFindResource (key) as DataTemplate ;
                }
            }

            return template ?? base.SelectTemplate(item, container) ;
        }
    }
}
