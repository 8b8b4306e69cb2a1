/*
 * Chooses the container style for each row of the source patching list from the runtime type of
 * the bound item. Each style is looked up by key in the shared SourcePatchingItemTemplate resource
 * instance. A single lazily created selector is exposed through Istance, because the constructor
 * is private.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Entities.SourceEntities;
using Armonia.Workspace.ViewModels.Wrappers;
using Armonia.Workspace.Views.RubberBand.Design.SourceSettingsPatchingPopups.Themes;
namespace Armonia.Workspace.ViewModels.RubberBand.Design.SourceSettingsPatchingPopups.Selectors
{

	public class SourcePatchingItemContainerStyleSelector : StyleSelector
	{

		private static SourcePatchingItemContainerStyleSelector m_istance;

		public static SourcePatchingItemContainerStyleSelector Istance
		{
			get
			{
				return m_istance ?? (m_istance = new SourcePatchingItemContainerStyleSelector());
			}
		}

		private SourcePatchingItemContainerStyleSelector()
		{
		}

		public override Style SelectStyle(object item, DependencyObject container)
		{
			// The checks run in this order and the first matching type wins. An item matching none
			// of them gets null, so the selector supplies no style for it.
			if (item is ISourceChannel)
			{
				return SourcePatchingItemTemplate.Istance["DATA_ListBoxItemStyle"] as Style;
			}
			if (item is DanteDeviceWrapper)
			{
				return SourcePatchingItemTemplate.Istance["DATA_ListBoxItemDanteDeviceStyle"] as Style;
			}
			if (item is TxChannelWrapper)
			{
				return SourcePatchingItemTemplate.Istance["DATA_ListBoxItemDanteChannelStyle"] as Style;
			}
			if (item is GenericSignalSourceWrapper)
			{
				return SourcePatchingItemTemplate.Istance["DATA_ListBoxItemAmpliChannelStyle"] as Style;
			}
			return null;
		}
	}
}
