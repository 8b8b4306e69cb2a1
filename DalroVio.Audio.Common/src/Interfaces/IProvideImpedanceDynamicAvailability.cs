/*
 * Exposes an editable flag telling whether impedance is available.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
	public interface IProvideImpedanceDynamicAvailability
	{
		IEditableComponent<bool> IsImpedanceAvailable { get; }
	}
}
