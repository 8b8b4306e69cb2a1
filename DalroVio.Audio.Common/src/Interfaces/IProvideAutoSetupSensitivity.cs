/*
 * Adds three members to auto-setup gain: an editable auto-setup sensitivity, the joined entries of
 * the same interface, and a line-out flag.
 */
using DalroVio.Entities.Components.Generic;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
	public interface IProvideAutoSetupSensitivity : IProvideAutoSetupGain
	{
		IEditableComponent<double> AutoSetupSensitivity { get; }
        IEnumerable<IProvideAutoSetupSensitivity> JoinedSpeakerable { get; }
        bool ImLineOut { get; }
    }
}
