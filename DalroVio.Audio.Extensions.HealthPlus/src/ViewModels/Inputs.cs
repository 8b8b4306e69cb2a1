using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Media;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Extensions.HealthPlus.Enums;
using DalroVio.Audio.Extensions.HealthPlus.Localization;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Audio.Windows;
using DalroVio.Collections.ObjectModel;
using DalroVio.Controls.Charting.PieChart.Data;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization.Extensions;
using DalroVio.Images;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels
{
    /// <summary>
    /// The inputs page of the health shell: the inputs of the system's amplifiers with their state
    /// (signal present: active; no signal: passive; no reading from the device: missing; or ignored
    /// by the user), counted a state by input type in pie charts whose legend entries filter the grid
    /// (Dante/AES67, AES3, Analog, in the order the page's filter converter reads them). An input's
    /// level can be sent to the measurements page.
    /// </summary>
    [Export]
    public class Inputs : HealthPlusModel
    {
        /// <summary>The input types of the legends, in the converter's order (a type is matched by prefix).</summary>
        private static readonly string[][] LEGEND_TYPES = { new[] { "Dante", "AES67" }, new[] { "AES3" }, new[] { "Analog" } };

        /// <summary>The range of an input level (dB) when its meter gives none.</summary>
        private const double DEFAULT_LEVEL_MIN = -60, DEFAULT_LEVEL_MAX = 24;

        private readonly IAudioPluginHost m_audioPluginHost;
        private readonly Measurements m_measurements;
        private int m_activeFilters;

        [ImportingConstructor]
        public Inputs(IAudioPluginHost audioPluginHost, Measurements measurements)
        {
            m_audioPluginHost = audioPluginHost;
            m_measurements = measurements;

            InputItems = new ObservableDictionary<string, InputItem>();
            ActiveClasses = createClasses();
            PassiveClasses = createClasses();
            MissingClasses = createClasses();

            var audioSystem = m_audioPluginHost.AudioSystem;
            audioSystem.EntityAdded += (s, e) => RefreshData();
            audioSystem.EntityRemoved += (s, e) => RefreshData();
            audioSystem.Resetted += (s, e) => RefreshData();

            RefreshData();
        }

        public override Brush Image => ImagesLibrary.BRUSH_Inputs;

        public override Brush SelectedBackground => Resources.Resources.InputsBg;

        public override string Subtitle => TextKeysHealthPlus.InputsDescription.GetString();

        public override string Title => AudioCommonTextKeys.Inputs.GetString();

        /// <summary>The rows, by amplifier and input.</summary>
        public ObservableDictionary<string, InputItem> InputItems { get; }

        /// <summary>Active inputs by type.</summary>
        public BindableCollection<AssetClass> ActiveClasses { get; }

        /// <summary>Passive inputs by type.</summary>
        public BindableCollection<AssetClass> PassiveClasses { get; }

        /// <summary>Missing inputs by type.</summary>
        public BindableCollection<AssetClass> MissingClasses { get; }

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
        /// Rebuilds the rows from the inputs of the system's amplifiers (an input the user ignores
        /// stays ignored), reads their state again and counts them in the charts.
        /// </summary>
        public void RefreshData()
        {
            var rows = new List<KeyValuePair<string, InputItem>>();
            foreach (var entity in m_audioPluginHost.AudioSystem.Entities.OfType<ISupportConfigInput>().OfType<RemoteableEntity>())
            {
                foreach (var source in ((ISupportConfigInput)entity).GetSignalSources() ?? Enumerable.Empty<ISignalSource>())
                {
                    var key = $"{entity.UniqueId}/{source.GetBlockPath()}";
                    if (!InputItems.TryGetValue(key, out var item))
                    {
                        item = new InputItem(entity, source, $"{entity.Name} {source.Description}");
                    }

                    item.Refresh();

                    rows.Add(new KeyValuePair<string, InputItem>(key, item));
                }
            }

            InputItems.Clear();
            foreach (var row in rows)
            {
                InputItems.Add(row.Key, row.Value);
            }
            NotifyOfPropertyChange(nameof(InputItems));

            count(ActiveClasses, InputItemStatus.Active);
            count(PassiveClasses, InputItemStatus.Passive);
            count(MissingClasses, InputItemStatus.Missing);

            DataRefreshed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows the input's amplifier in the workspace.</summary>
        public void SelectEntityInWorkspace(IEntity entity)
        {
            if (entity == null)
            {
                return;
            }

            IoC.Get<IWorkspace>().SelectEntityInWorkspace(entity);
        }

        /// <summary>Sends the input's level to the measurements page, or takes it back from there.</summary>
        public void ToggleLevelMeasurement(InputItem input)
        {
            if (input?.Source == null)
            {
                return;
            }

            var range = input.Source.VPeak?.StateDetails as IRangedStateDetails<double>;
            var parameter = AudioCommonTextKeys.Level.GetString();
            m_measurements.ToggleMeasurement(input.Source, parameter,
                () => new MeasurementItem(input.Source, parameter, input.Name, () => input.Level,
                    range?.Minimum ?? DEFAULT_LEVEL_MIN, range?.Maximum ?? DEFAULT_LEVEL_MAX));
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            RefreshData();
        }

        private void count(IList<AssetClass> classes, InputItemStatus status)
        {
            for (int i = 0; i < LEGEND_TYPES.Length; i++)
            {
                var types = LEGEND_TYPES[i];
                classes[i].Value = InputItems.Values.Count(x => x.Status == status
                    && types.Any(t => x.Type?.StartsWith(t, StringComparison.OrdinalIgnoreCase) == true));
            }
        }

        private BindableCollection<AssetClass> createClasses()
        {
            var classes = new BindableCollection<AssetClass>(new[] { AudioCommonTextKeys.Dante, AudioCommonTextKeys.AES3, AudioCommonTextKeys.Analog }
                .Select(n => new AssetClass { Name = n.GetString() }));
            foreach (var assetClass in classes)
            {
                assetClass.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(AssetClass.FilterActive))
                    {
                        ActiveFilters = ActiveClasses.Concat(PassiveClasses).Concat(MissingClasses).Count(x => x.FilterActive);
                        DataRefreshed?.Invoke(this, EventArgs.Empty);
                    }
                };
            }

            return classes;
        }
    }
}
