/*
 * Selectors that treat a component as supported exactly when it implements IGroupable, with one
 * selector for the gain template and one for the delay template.
 */
using System.Windows.Controls;
using DalroVio.Entities;
using DalroVio.Windows.Grouping;

namespace DalroVio.Audio.Models.Groups
{
	public abstract class GroupMemberInputEqualizerComponentsTemplateSelector : GroupMemberComponentTemplateSelector
	{
		#region GroupMemberComponentTemplateSelector Members

		/// <summary>
		/// Sealed, so every subclass shares the same IGroupable test and only chooses resource
		/// keys.
		/// </summary>
		protected sealed override bool IsComponentSupported(IComponentContainer item)
		{
			return item is IGroupable;
		}

		#endregion
	}

	public class GroupMemberInputEqualizerGainTemplateSelector : GroupMemberInputEqualizerComponentsTemplateSelector
	{
		#region GroupMemberComponentTemplateSelector Members

		/// <summary>
		/// A supported gain uses DATA_SupportedGain. Both selectors fall back to
		/// DATA_UnsupportedComponent for anything else.
		/// </summary>
		protected override string GetSupportedDataTemplateResourceKey()
		{
			return "DATA_SupportedGain";
		}

		protected override string GetUnsupportedDataTemplateResourceKey()
		{
			return "DATA_UnsupportedComponent";
		}

		#endregion
	}

	public class GroupMemberInputEqualizerDelayTemplateSelector : GroupMemberInputEqualizerComponentsTemplateSelector
	{
		#region GroupMemberComponentTemplateSelector Members

		/// <summary>
		/// Same fallback key as the gain selector; only the supported template differs.
		/// </summary>
		protected override string GetSupportedDataTemplateResourceKey()
		{
			return "DATA_SupportedDelay";
		}

		protected override string GetUnsupportedDataTemplateResourceKey()
		{
			return "DATA_UnsupportedComponent";
		}

		#endregion
	}
}
