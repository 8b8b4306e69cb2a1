using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Media;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Extensions.HealthPlus.Localization;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Audio.Windows;
using DalroVio.Controls.Charting.PieChart.Data;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using DalroVio.Images;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels
{
    /// <summary>
    /// The amplifiers page of the health shell: the system's amplifiers with their state,
    /// temperature and firmware (<see cref="AmplifierItems"/>), counted in three pie charts whose
    /// legend entries filter the grid (Online/Standby/Offline, the temperature bands, firmware
    /// Ok/Outdated/Not supported, in the order the page's filter converter reads them). An
    /// amplifier's temperature can be sent to the measurements page.
    /// </summary>
    [Export]
    public class Amplifiers : HealthPlusModel
    {
        /// <summary>The temperatures (°C) from which the filter converter keeps a row up to the next one, one a legend entry.</summary>
        private static readonly double[] TEMPERATURE_THRESHOLDS = { 10, 100, 150 };

        private readonly IAudioPluginHost m_audioPluginHost;
        private readonly Measurements m_measurements;
        private int m_activeFilters;

        [ImportingConstructor]
        public Amplifiers(IAudioPluginHost audioPluginHost, Measurements measurements)
        {
            m_audioPluginHost = audioPluginHost;
            m_measurements = measurements;

            AmplifierItems = new BindableCollection<AmplifierWrapper>();
            ReadyClasses = createClasses(AudioCommonTextKeys.Online, AudioCommonTextKeys.Standby, AudioCommonTextKeys.Offline);
            TemperatureClasses = createClasses(AudioCommonTextKeys.Low, AudioCommonTextKeys.Normal, AudioCommonTextKeys.High);
            FirmwareClasses = createClasses(AudioCommonTextKeys.OK, AudioCommonTextKeys.Outdated, AudioCommonTextKeys.NotSupported);

            var audioSystem = m_audioPluginHost.AudioSystem;
            audioSystem.EntityAdded += (s, e) => RefreshData();
            audioSystem.EntityRemoved += (s, e) => RefreshData();
            audioSystem.Resetted += (s, e) => RefreshData();

            RefreshData();
        }

        public override Brush Image => ImagesLibrary.AmplifiersOnly;

        public override Brush SelectedBackground => Resources.Resources.AmplifiersBg;

        public override string Subtitle => TextKeysHealthPlus.AmplifiersDescription.GetString();

        public override string Title => TextKeysHealthPlus.Amplifiers.GetString();

        /// <summary>The rows: the system's amplifiers.</summary>
        public BindableCollection<AmplifierWrapper> AmplifierItems { get; }

        /// <summary>Online, Standby, Offline.</summary>
        public BindableCollection<AssetClass> ReadyClasses { get; }

        /// <summary>The temperature bands, coldest first.</summary>
        public BindableCollection<AssetClass> TemperatureClasses { get; }

        /// <summary>Firmware Ok, Outdated, Not supported.</summary>
        public BindableCollection<AssetClass> FirmwareClasses { get; }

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
        /// Rebuilds the rows from the system's amplifiers (keeping the rows of those still there),
        /// reads their values again and counts them in the charts.
        /// </summary>
        public void RefreshData()
        {
            var amplifiers = m_audioPluginHost.AudioSystem.Entities.OfType<IAmplifier>().OfType<RemoteableEntity>().ToList();
            var devices = m_audioPluginHost.AudioSystem.RemoteEntities.ToList();

            var rows = amplifiers
                .Select(a => AmplifierItems.FirstOrDefault(x => x.RemoteableEntity == a) ?? new AmplifierWrapper(a))
                .ToList();
            foreach (var row in rows)
            {
                row.Refresh(devices.FirstOrDefault(d => d.Entities.Contains(row.RemoteableEntity)));
            }

            if (!rows.SequenceEqual(AmplifierItems))
            {
                AmplifierItems.Clear();
                AmplifierItems.AddRange(rows);
            }

            ReadyClasses[0].Value = rows.Count(x => x.IsOnline);
            ReadyClasses[1].Value = rows.Count(x => x.IsStandby);
            ReadyClasses[2].Value = rows.Count(x => !x.IsOnline && !x.IsStandby && !x.IsVirtual);
            for (int i = 0; i < TEMPERATURE_THRESHOLDS.Length; i++)
            {
                var threshold = TEMPERATURE_THRESHOLDS[i];
                var upper = i + 1 < TEMPERATURE_THRESHOLDS.Length ? TEMPERATURE_THRESHOLDS[i + 1] : double.MaxValue;
                TemperatureClasses[i].Value = rows.Count(x => x.Temperature >= threshold && x.Temperature < upper);
            }
            FirmwareClasses[0].Value = rows.Count(x => !x.IsFirmwareOutdated && !x.IsFirmwareNotSupported);
            FirmwareClasses[1].Value = rows.Count(x => x.IsFirmwareOutdated);
            FirmwareClasses[2].Value = rows.Count(x => x.IsFirmwareNotSupported);

            DataRefreshed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows the amplifier in the workspace.</summary>
        public void SelectEntityInWorkspace(IEntity entity)
        {
            if (entity == null)
            {
                return;
            }

            IoC.Get<IWorkspace>().SelectEntityInWorkspace(entity);
        }

        /// <summary>
        /// Sends the amplifier's temperature to the measurements page, or takes it back from there.
        /// A virtual amplifier has no temperature to measure.
        /// </summary>
        public void ToggleTemperatureMeasurement(AmplifierWrapper amplifier)
        {
            if (amplifier?.RemoteableEntity == null || amplifier.IsVirtual)
            {
                return;
            }

            var parameter = $"{AudioCommonTextKeys.Temperature.GetString()} ({UnitMeasure.Celsius.DefaultSymbol})";
            m_measurements.ToggleMeasurement(amplifier.RemoteableEntity, parameter,
                () => new MeasurementItem(amplifier.RemoteableEntity, parameter, amplifier.Name, () => amplifier.Temperature, 0, 150));
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            RefreshData();
        }

        private BindableCollection<AssetClass> createClasses(params TextKey[] names)
        {
            var classes = new BindableCollection<AssetClass>(names.Select(n => new AssetClass { Name = n.GetString() }));
            foreach (var assetClass in classes)
            {
                assetClass.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(AssetClass.FilterActive))
                    {
                        ActiveFilters = ReadyClasses.Concat(TemperatureClasses).Concat(FirmwareClasses).Count(x => x.FilterActive);
                        DataRefreshed?.Invoke(this, EventArgs.Empty);
                    }
                };
            }

            return classes;
        }
    }
}
