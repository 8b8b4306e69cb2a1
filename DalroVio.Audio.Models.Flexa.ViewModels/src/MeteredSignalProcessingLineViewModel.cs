/*
 * Abstract base for signal processing line view models that also carry peak and RMS meters, which
 * each subclass must supply.
 */
#region Using Directives

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;

#endregion Using Directives

namespace DalroVio.Audio.Models.Flexa.ViewModels
{ 
	public abstract class MeteredSignalProcessingLineViewModel<T> : SignalProcessingLineViewModel<T> where T : SignalProcessingLine
	{ 
		public abstract MeterViewModel VMeterPeak { get; }
		public abstract MeterViewModel VMeterRms { get; }
	}
}
