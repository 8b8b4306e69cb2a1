/*
 * Defines a read-only contract, extending IGroupable, for reading a group's combined way delay and
 * gain, alarm state, status flags, output voltage and gain reduction readings, and its mutable
 * channels.
 */
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Grouping;

namespace DalroVio.Entities
{
	public interface IGroupOverview : IGroupable
	{
		double OverallWayDelay { get; }
		double OverallWayGain { get; }
		bool OverallWayAlarm { get; }
		bool ShowAlarmOnGroupOverview { get; }
		string OverallWayAlarmDescription { get; }
		bool SignalPresenceActive { get; }
		bool InputEqActive { get; }
		bool ClippingActive { get; }
		double WayOutputVoltage { get; }
		double WayOutputVoltageMaximum { get; }
		double WayOutputVoltageMinimum { get; }
		bool GainReductionLimiting { get; }
		double WayGainReduction { get; }
		double WayGainReductionMinimum { get; }
		double WayGainReductionMaximum { get; }
		/// <summary>
		/// There is no setter, so implementers decide which collection instance is exposed and
		/// callers can only work with its contents.
		/// </summary>
		SimpleObservableCollection<RemoteableComponent<bool>> MutableChannels { get; }
	}
}
