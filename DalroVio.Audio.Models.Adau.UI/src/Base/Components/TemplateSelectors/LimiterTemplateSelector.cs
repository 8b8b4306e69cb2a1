/*
 * Picks a DataTemplate from application resources keyed "DATA_" plus the item's full type name,
 * trying base types too, then falls back to the default selector.
 */
namespace DalroVio.Audio.Models.Adau.UI.Base.Components.TemplateSelectors
{
	using System.Windows;
	using System.Windows.Controls;
	using DalroVio.Audio.Models.Adau.Base;

	public class LimiterTemplateSelector : DataTemplateSelector
	{
		/// <inheritdoc />
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			var globalType = typeof(AdauBasedChannel);
			var itemType = item.GetType();

			while (itemType != null)
			{
				if (Application.Current?.TryFindResource($"DATA_{itemType}") is DataTemplate retVal)
				{
					return retVal;
				}

				// Climbing continues only from AdauBasedChannel-derived types, so the first base
				// outside that hierarchy is tried once and then the loop stops.
				if (globalType.IsAssignableFrom(itemType))
				{
					itemType = itemType.BaseType;
				}
				else
				{
					break;
				}
			}

			return base.SelectTemplate(item, container);
		}
	}
}
