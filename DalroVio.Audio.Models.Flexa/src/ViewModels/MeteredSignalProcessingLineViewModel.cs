/*
 * Base for signal processing line view models that requires subclasses to supply peak and RMS
 * meter view models.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public abstract class MeteredSignalProcessingLineViewModel<T> : SignalProcessingLineViewModel<T> where T:SignalProcessingLine
    {
        public abstract MeterViewModel VMeterPeak { get; }
        public abstract MeterViewModel VMeterRms { get; }
    }
}
