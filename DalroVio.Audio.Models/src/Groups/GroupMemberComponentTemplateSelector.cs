/*
 * Template selector base that picks one of two resource keys according to whether a group member
 * component is supported, then looks that key up as a DataTemplate.
 */
using System.Windows.Controls;
using DalroVio.Entities;
using DalroVio.Windows.Grouping;
using System.Windows;

namespace DalroVio.Audio.Models.Groups
{
	public abstract class GroupMemberComponentTemplateSelector : DataTemplateSelector
	{
		protected abstract bool IsComponentSupported(IComponentContainer item);
		protected abstract string GetSupportedDataTemplateResourceKey();
		protected abstract string GetUnsupportedDataTemplateResourceKey();

		#region DataTemplateSelector Members

		/// <summary>
		/// Items that are not an IComponentContainer fall back to the base selector. With a
		/// FrameworkElement container the lookup searches its resource tree and the application's
		/// resources, otherwise only the application's. A missing key or a resource that is not a
		/// DataTemplate yields null.
		/// </summary>
		public sealed override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
		{
			IComponentContainer cc = item as IComponentContainer;
			if (cc != null)
			{
				string key;
				if (IsComponentSupported(cc))
					key = GetSupportedDataTemplateResourceKey();
				else
					key = GetUnsupportedDataTemplateResourceKey();

				FrameworkElement element = container as FrameworkElement;
				if (element != null)
					return element.TryFindResource(key) as DataTemplate;
				else
					return Application.Current.TryFindResource(key) as DataTemplate;
			}
			else
				return base.SelectTemplate(item, container);
		}

		#endregion
	}
}
