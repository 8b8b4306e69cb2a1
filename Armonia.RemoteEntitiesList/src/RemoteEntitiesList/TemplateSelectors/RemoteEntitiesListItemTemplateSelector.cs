/*
 * Picks the item template for the remote entities list. A wrapper whose model is a standalone view
 * host or a touch panel gets ServerTemplate, and every other item, including items that are not
 * wrappers, gets RemoteEntityTemplate.
 */
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.PhysicalEntities;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.RemoteEntitiesList.TemplateSelectors
{
	public class RemoteEntitiesListItemTemplateSelector : DataTemplateSelector
	{
		public DataTemplate RemoteEntityTemplate
		{
			get;
			set;
		}

		public DataTemplate ServerTemplate
		{
			get;
			set;
		}

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item is RemoteEntityWrapper wrapper)
			{
				if (wrapper.Model is IViewHostStandaloneModel || wrapper.Model is ITouchPanelModel) 
					return ServerTemplate;
			}	
			return RemoteEntityTemplate;
		}
	}
}
