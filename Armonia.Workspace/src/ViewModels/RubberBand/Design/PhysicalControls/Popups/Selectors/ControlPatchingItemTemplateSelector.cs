/*
 * Chooses the item template for the patching list from the runtime type of each item and reads the
 * template by key from the shared ControlPatchingItemTemplate dictionary. Because the constructor
 * is private, Istance is the only way to get the selector. It creates one instance on first access
 * and returns that same instance afterwards.
 */
using System.Windows;
using System.Windows.Controls;
using Armonia.Workspace.Views.RubberBand.Design.PhysicalControls.Popups.Themes;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Common.Windows.Zones;
using Armonia.Workspace.ViewModels.Wrappers;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups.Selectors
{
    public class ControlPatchingItemTemplateSelector : DataTemplateSelector
    {
        #region [ Fields ]

        private static ControlPatchingItemTemplateSelector m_istance;

        #endregion

        #region [ Properties ]

        public static ControlPatchingItemTemplateSelector Istance
        {
            get
            {
                return m_istance ?? (m_istance = new ControlPatchingItemTemplateSelector());
            }
        }
        
        #endregion

        #region [ Ctor ]

        private ControlPatchingItemTemplateSelector()
        {
        }
        
        #endregion

        #region [ Methods ]

        /// <summary>
        /// The tests run in order and the first match wins, so an item that is both an IZone and an
        /// ISelectorPosition gets the zone template. The method returns null for any other type,
        /// and also when the entry under a key is not a DataTemplate.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is IZone)
                return ControlPatchingItemTemplate.Istance["DATA_Zone"] as DataTemplate;
            if (item is ISelectorPosition)
                return ControlPatchingItemTemplate.Istance["DATA_SelectorPosition"] as DataTemplate;
            if (item is SourceEntityWrapper)
                return ControlPatchingItemTemplate.Istance["DATA_Source"] as DataTemplate;
            if (item is SceneWrapper)
                return ControlPatchingItemTemplate.Istance["DATA_Scene"] as DataTemplate;
            return null;
        }
        
        #endregion
    }
}
