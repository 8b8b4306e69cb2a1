/*
 * Container contract carrying a settable string id for the current setting model.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Windows.Status
{
	public interface INeedCurrentSettingStatusModelId : IComponentContainer, IStatusAware, IViewModelable, IProvideViewModelGroupId
	{
		string CurrentSettingModelId { get; set; }
	}
}
