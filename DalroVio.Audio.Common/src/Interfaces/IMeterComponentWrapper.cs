/*
 * Wraps a remote meter component with clipping and signal-presence flags, a minimum and maximum,
 * and a warning threshold.
 */
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Interfaces
{
	public interface IMeterComponentWrapper
	{		
		bool IsClipping { get; }
		bool IsSignalPresent { get; }

		double Maximum { get; }
		double Minimum { get; }

        double WarningThreshold { get; }

		IRemoteComponent Meter { get; }
	}
}
