using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Media;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Extensions.HealthPlus.Enums;
using DalroVio.Audio.Extensions.HealthPlus.Localization;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Controls.Charting.PieChart.Data;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using DalroVio.Images;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels
{
    /// <summary>
    /// The speaker dashboard of the health shell: the system's speakers with the amplifier channel
    /// that drives each (<see cref="SpeakersInformationList"/>) and the conditions the line shows,
    /// counted in three pie charts whose legend entries filter the grid (headroom, signal, impedance,
    /// in the order the page's filter converter reads them). A line's impedance and headroom can be
    /// sent to the measurements page.
    /// </summary>
    [Export]
    public class SpeakerDashboardViewModel : HealthPlusModel
    {
        /// <summary>The ranges of the line values on the measurements page's rulers.</summary>
        private const double MAX_IMPEDANCE = 100, MIN_HEADROOM = -40, MAX_HEADROOM = 40;

        private readonly IAudioPluginHost m_audioPluginHost;
        private readonly Measurements m_measurements;
        private int m_activeFilters;

        [ImportingConstructor]
        public SpeakerDashboardViewModel(IAudioPluginHost audioPluginHost, Measurements measurements)
        {
            m_audioPluginHost = audioPluginHost;
            m_measurements = measurements;

            SpeakersInformationList = new BindableCollection<SpeakersItem>();
            HeadroomClasses = createClasses(new[] { TextKeysHealthPlus.SpeakersPositiveHeadroom, TextKeysHealthPlus.SpeakersLimiting, TextKeysHealthPlus.SpeakersHeavyLimit });
            ActiveClasses = createClasses(new[] { TextKeysHealthPlus.SpeakersWithSignal, TextKeysHealthPlus.SpeakersNoSignal, TextKeysHealthPlus.SpeakersMuted });
            ImpedanceClasses = createClasses(new[] { TextKeysHealthPlus.SpeakersWithin, TextKeysHealthPlus.SpeakersInactive, TextKeysHealthPlus.SpeakersFault });

            var audioSystem = m_audioPluginHost.AudioSystem;
            audioSystem.EntityAdded += (s, e) => RefreshData();
            audioSystem.EntityRemoved += (s, e) => RefreshData();
            audioSystem.Resetted += (s, e) => RefreshData();

            RefreshData();
        }

        public override Brush Image => ImagesLibrary.SpeakerHealth;

        public override Brush SelectedBackground => Resources.Resources.SpeakersBg;

        public override string Subtitle => TextKeysHealthPlus.SpeakersDashboardDescription.GetString();

        public override string Title => TextKeysHealthPlus.SpeakersDashboard.GetString();

        /// <summary>The rows: the system's speakers.</summary>
        public BindableCollection<SpeakersItem> SpeakersInformationList { get; }

        /// <summary>Positive headroom, limiting, heavy limit.</summary>
        public BindableCollection<AssetClass> HeadroomClasses { get; }

        /// <summary>With signal, no signal, muted.</summary>
        public BindableCollection<AssetClass> ActiveClasses { get; }

        /// <summary>Within limits, inactive, fault.</summary>
        public BindableCollection<AssetClass> ImpedanceClasses { get; }

        /// <summary>How many legend entries filter the grid (0: none, the grid shows every row).</summary>
        public int ActiveFilters
        {
            get => m_activeFilters;
            private set
            {
                if (m_activeFilters == value)
                {
                    return;
                }

                m_activeFilters = value;
                NotifyOfPropertyChange();
            }
        }

        /// <summary>Raised after the rows and the charts have been refreshed, so the grid re-applies its filters.</summary>
        public event EventHandler DataRefreshed;

        /// <summary>
        /// Rebuilds the rows from the system's speakers (keeping the rows whose speaker is still
        /// driven by the same channel), reads their conditions again and counts them in the charts.
        /// </summary>
        public void RefreshData()
        {
            var rows = new List<SpeakersItem>();
            foreach (var speaker in m_audioPluginHost.AudioSystem.Entities.OfType<ISpeaker>())
            {
                var channel = speaker.LinkedMembers?.OfType<ISupportSystemListChannel>().FirstOrDefault();
                var speakerable = channel as ISpeakerable;
                var amplifier = speakerable?.SpeakerableContainer as IEntity ?? (channel as IHaveRootEntity)?.RootEntity;

                var row = SpeakersInformationList.FirstOrDefault(x => x.Entity == speaker && x.Channel == channel)
                          ?? new SpeakersItem(speaker, channel, amplifier);
                row.Refresh();
                rows.Add(row);
            }

            if (!rows.SequenceEqual(SpeakersInformationList))
            {
                SpeakersInformationList.Clear();
                SpeakersInformationList.AddRange(rows);
            }

            count(HeadroomClasses, SpeakerStatus.PositiveHeadroom, SpeakerStatus.Limiting, SpeakerStatus.HeavyLimit);
            count(ActiveClasses, SpeakerStatus.WithSignal, SpeakerStatus.NoSignal, SpeakerStatus.Muted);
            count(ImpedanceClasses, SpeakerStatus.WithinLimits, SpeakerStatus.Inactive, SpeakerStatus.Fault);

            DataRefreshed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows the speaker or amplifier in the workspace.</summary>
        public void SelectEntityInWorkspace(IEntity entity)
        {
            if (entity == null)
            {
                return;
            }

            IoC.Get<IWorkspace>().SelectEntityInWorkspace(entity);
        }

        /// <summary>Sends the line's impedance to the measurements page, or takes it back from there.</summary>
        public void ToggleImpedanceMeasurement(SpeakersItem speaker)
        {
            toggle(speaker, $"{TextKeysHealthPlus.SpeakersImpedance.GetString()} ({UnitMeasure.Ohm.DefaultSymbol})", () => speaker.Impedance, 0, MAX_IMPEDANCE);
        }

        /// <summary>Sends the line's headroom to the measurements page, or takes it back from there.</summary>
        public void ToggleHeadroomMeasurement(SpeakersItem speaker)
        {
            toggle(speaker, $"{TextKeysHealthPlus.SpeakersHeadroom.GetString()} ({UnitMeasure.Decibel.DefaultSymbol})", () => speaker.Headroom, MIN_HEADROOM, MAX_HEADROOM);
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            RefreshData();
        }

        private void toggle(SpeakersItem speaker, string parameter, Func<double> readValue, double min, double max)
        {
            if (speaker?.Entity == null || speaker.Channel == null)
            {
                return;
            }

            m_measurements.ToggleMeasurement(speaker.Entity, parameter,
                () => new MeasurementItem(speaker.Entity, parameter, speaker.Entity.Name, readValue, min, max));
        }

        private void count(IList<AssetClass> classes, params SpeakerStatus[] statuses)
        {
            for (int i = 0; i < statuses.Length; i++)
            {
                var status = statuses[i];
                classes[i].Value = SpeakersInformationList.Count(x => x.ErrorStatuses.Contains(status));
            }
        }

        private BindableCollection<AssetClass> createClasses(TextKey[] names)
        {
            var classes = new BindableCollection<AssetClass>(names.Select(n => new AssetClass { Name = n.GetString() }));
            foreach (var assetClass in classes)
            {
                assetClass.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(AssetClass.FilterActive))
                    {
                        ActiveFilters = HeadroomClasses.Concat(ActiveClasses).Concat(ImpedanceClasses).Count(x => x.FilterActive);
                        DataRefreshed?.Invoke(this, EventArgs.Empty);
                    }
                };
            }

            return classes;
        }
    }
}
