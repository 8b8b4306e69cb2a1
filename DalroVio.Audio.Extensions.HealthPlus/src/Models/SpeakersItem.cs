using System.Collections.Generic;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Extensions.HealthPlus.Enums;
using DalroVio.BaseImplementations;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.HealthPlus.Models
{
    /// <summary>
    /// One speaker line of the speaker dashboard with the conditions it currently shows: the
    /// speaker, the amplifier channel that drives it and that channel's readings, read again each
    /// time the page refreshes (<see cref="Refresh"/>).
    /// </summary>
    public class SpeakersItem : PropertyChangedBase
    {
        /// <summary>Gain reduction (dB) from which the channel's limiter counts as limiting heavily; not given by the sources.</summary>
        public const double HEAVY_LIMIT_GAIN_REDUCTION = 6;

        private IList<SpeakerStatus> m_errorStatuses = new List<SpeakerStatus>();

        /// <param name="entity">The speaker.</param>
        /// <param name="channel">The amplifier channel that drives it, or null.</param>
        /// <param name="ampEntity">The amplifier of that channel, or null.</param>
        public SpeakersItem(IEntity entity, ISupportSystemListChannel channel, IEntity ampEntity)
        {
            Entity = entity;
            Channel = channel;
            AmpEntity = ampEntity;
        }

        public IEntity Entity { get; }

        public ISupportSystemListChannel Channel { get; }

        public IEntity AmpEntity { get; }

        /// <summary>The name of the amplifier the speaker is linked to.</summary>
        public string AmpLinkedTo => AmpEntity?.Name;

        /// <summary>The channel's headroom (dB); NaN while it gives none.</summary>
        public double Headroom => Channel?.Headroom?.IsRemoteStateValid == true ? Channel.Headroom.RemoteState : double.NaN;

        /// <summary>The impedance the channel measures on the line (ohm); NaN while it gives none.</summary>
        public double Impedance => Channel?.ProvideImpedence?.IsRemoteStateValid == true ? Channel.ProvideImpedence.RemoteState : double.NaN;

        /// <summary>
        /// Conditions the line shows; the legend filters match any of them
        /// </summary>
        public IList<SpeakerStatus> ErrorStatuses
        {
            get => m_errorStatuses;
            set => SetPropertyValueWithPropertyEvents(value, ref m_errorStatuses);
        }

        /// <summary>
        /// Reads the line's conditions again, one of each legend: its headroom (positive, limiting,
        /// heavy limit), its signal (with signal, no signal, muted) and its impedance (within limits,
        /// fault, or inactive while the channel gives no reading).
        /// </summary>
        public void Refresh()
        {
            var statuses = new List<SpeakerStatus>();
            if (Channel != null && !double.IsNaN(Headroom))
            {
                var gainReduction = Channel.GainReduction?.IsRemoteStateValid == true ? Channel.GainReduction.RemoteState : 0;
                if (gainReduction >= HEAVY_LIMIT_GAIN_REDUCTION)
                {
                    statuses.Add(SpeakerStatus.HeavyLimit);
                }
                else if (gainReduction > 0 || Headroom <= 0)
                {
                    statuses.Add(SpeakerStatus.Limiting);
                }
                else
                {
                    statuses.Add(SpeakerStatus.PositiveHeadroom);
                }
            }

            if (Channel?.ProvideOutMute?.State == true || (Entity as DalroVio.Entities.Interfaces.IProvideOverallMute)?.OverallGroupMute == true)
            {
                statuses.Add(SpeakerStatus.Muted);
            }
            else if (Channel?.SignalPresence?.IsRemoteStateValid == true && Channel.SignalPresence.RemoteState)
            {
                statuses.Add(SpeakerStatus.WithSignal);
            }
            else
            {
                statuses.Add(SpeakerStatus.NoSignal);
            }

            if (double.IsNaN(Impedance))
            {
                statuses.Add(SpeakerStatus.Inactive);
            }
            else if (Channel.IsImpedanceNotValid?.IsRemoteStateValid == true && Channel.IsImpedanceNotValid.RemoteState)
            {
                statuses.Add(SpeakerStatus.Fault);
            }
            else
            {
                statuses.Add(SpeakerStatus.WithinLimits);
            }

            ErrorStatuses = statuses;
            OnPropertyChanged(string.Empty);
        }
    }
}
