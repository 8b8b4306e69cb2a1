/*
 * Picks a WPF data template for each item in the source-patching popups from its runtime type:
 * source channels, rooms, room containers, signal-source wrappers, Dante devices and Dante
 * transmit channels. Each type maps to a fixed key in the shared SourcePatchingItemTemplate
 * resource instance. The selector is a single lazily created instance with a private constructor.
 */
using Armonia.Workspace.ViewModels.Wrappers;
using Armonia.Workspace.Views.RubberBand.Design.SourceSettingsPatchingPopups.Themes;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.Rooms;
using DalroVio.Entities;
using System.Windows.Controls;


namespace Armonia.Workspace.ViewModels.RubberBand.Design.SourceSettingsPatchingPopups.Selectors
{
    public class SourcePatchingItemTemplateSelector : DataTemplateSelector
    {
        private static SourcePatchingItemTemplateSelector m_istance;
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static SourcePatchingItemTemplateSelector Istance => m_istance ?? (m_istance = new SourcePatchingItemTemplateSelector());

        private SourcePatchingItemTemplateSelector()
        {
        }

        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            // The type checks run in order and the first match wins, so an item matching several
            // types gets the earliest template.
            if (item is ISourceChannel)
            {
                // The as cast gives null if the resource under this key is not a DataTemplate.
                return SourcePatchingItemTemplate.Istance["DATA_SourceChannel"] as System.Windows.DataTemplate;
            }
            if (item is Room)
            {
                return SourcePatchingItemTemplate.Istance["DATA_Room"] as System.Windows.DataTemplate;
            }
            if (item is RoomContainer)
            {
                return SourcePatchingItemTemplate.Istance["DATA_RoomContainer"] as System.Windows.DataTemplate;
            }
            if (item is GenericSignalSourceWrapper)
            {
                return SourcePatchingItemTemplate.Istance["DATA_AmpliChannel"] as System.Windows.DataTemplate;
            }
            if (item is DanteDeviceWrapper)
            {
                return SourcePatchingItemTemplate.Istance["DATA_DanteDevice"] as System.Windows.DataTemplate;
            }
            if (item is TxChannelWrapper)
            {
                return SourcePatchingItemTemplate.Istance["DATA_DanteDeviceChannel"] as System.Windows.DataTemplate;
            }
            // Returns null for any other item type, leaving WPF to choose its default template.
            return null;
        }
    }
}
