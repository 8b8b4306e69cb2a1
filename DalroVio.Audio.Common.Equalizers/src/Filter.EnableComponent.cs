using DalroVio.Audio.Common.Components;

namespace DalroVio.Audio.Common.Equalizers
{
	public abstract partial class Filter
	{
		/// <summary>
		/// The Enable component of the filter, built from the state details the filter or its parents
		/// hold for <see cref="StateDetailsEnum.Enable"/>; edits are sent through EnableInvokeCommand
		/// and not while the filter initializes.
		/// </summary>
		protected virtual Enable GetEnableComponent()
		{
			return new Enable(this, GetStateDetails<bool>(StateDetailsEnum.Enable), EnableInvokeCommand, IsNotInitializing, nameof(Enable));
		}
	}
}
