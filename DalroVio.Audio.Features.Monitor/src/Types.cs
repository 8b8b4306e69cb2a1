/*
 * Delegates for the monitor's tick, reference-time and tick-spacing events, plus the PlotSide
 * choice of hidden, left or right.
 */
using System;
using DalroVio.Audio.Windows;

namespace DalroVio.Audio.Features.Monitor
{
    public delegate void TicksChangedEventHandler(MonitorFeature sender, int groupIndex, int majorTicksPass, double tickFrequency);
    internal enum PlotSide { Hidden, Left, Right }
    public delegate void TimerTickEventHandler(MonitorFeatureFactory sender, object arg);
    public delegate void ReferenceTimeUpdatedEventHandler(MonitorFeatureFactory sender, DateTime newReference);
}
