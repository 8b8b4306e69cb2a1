/*
 * Declares a read-only summary of a group that raises change notifications. It combines overall
 * mute, polarity, gain and delay with alarm, signal presence, input EQ and clipping flags. It also
 * gives way voltage, headroom and gain reduction values, each paired with a minimum and a maximum.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Entities.Windows
{
    public interface IGroupOverview : IGroupable, IProvideOverallMute, IProvideOverallPolarity, IProvideOverallGain, IProvideOverallDelay, INotifyPropertyChanged
    {
        bool OverallWayAlarm { get; }
        bool ShowAlarmOnGroupOverview { get; }
        string OverallWayAlarmDescription { get; }

        bool SignalPresenceActive { get; }
        bool InputEqActive { get; }
        bool ClippingActive { get; }        

        double WayOutputVoltage { get; }
        double WayOutputVoltageMaximum { get; }
        double WayOutputVoltageMinimum { get; }

        double WayHeadroom { get; }
        double WayHeadroomMaximum { get; }
        double WayHeadroomMinimum { get; }

        bool GainReductionLimiting { get; }
        double WayGainReduction { get; }
        double WayGainReductionMinimum { get; }
        double WayGainReductionMaximum { get; }

        /// <summary>
        /// MutableChannels returns a mutable List of remote boolean components, so callers can
        /// alter the collection itself as well as read it.
        /// </summary>
        List<RemoteableComponent<bool>> MutableChannels { get; }
        List<string> MutableChannelsDescription { get; }

        string AdditionalDescription { get; }
    }
}
