/*
 * Exposes whether the DSP is enabled as a remote boolean component.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
	public interface IProvideDspEnable
	{
		IRemoteComponent<bool> IsDspEnabled { get; }
	}
}
