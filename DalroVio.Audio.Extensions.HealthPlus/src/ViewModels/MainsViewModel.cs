using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Media;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Extensions.HealthPlus.Localization;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Globalization.Extensions;
using DalroVio.Images;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels
{
    /// <summary>
    /// The mains page of the health shell: the system's amplifiers that read their mains, with their
    /// rack, phases, voltage, current and power (<see cref="Amplifiers"/>). Each value can be sent to
    /// the measurements page.
    /// </summary>
    [Export]
    public class MainsViewModel : HealthPlusModel
    {
        /// <summary>The ranges of the mains values on the measurements page's rulers.</summary>
        private const double MAX_PHASES = 3, MAX_VOLTAGE = 400, MAX_CURRENT = 32, MAX_POWER = MAX_VOLTAGE * MAX_CURRENT;

        private readonly IAudioPluginHost m_audioPluginHost;
        private readonly Measurements m_measurements;

        [ImportingConstructor]
        public MainsViewModel(IAudioPluginHost audioPluginHost, Measurements measurements)
        {
            m_audioPluginHost = audioPluginHost;
            m_measurements = measurements;

            Amplifiers = new BindableCollection<MainsAmplifierData>();

            var audioSystem = m_audioPluginHost.AudioSystem;
            audioSystem.EntityAdded += (s, e) => RefreshData();
            audioSystem.EntityRemoved += (s, e) => RefreshData();
            audioSystem.Resetted += (s, e) => RefreshData();

            RefreshData();
        }

        public override Brush Image => ImagesLibrary.BRUSH_Mains;

        public override Brush SelectedBackground => Resources.Resources.MainsBg;

        public override string Subtitle => TextKeysHealthPlus.TEXT_FilterStatusMains.GetString();

        public override string Title => Globalization.LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, TextKeys.Mains);

        /// <summary>The rows: the system's amplifiers that read their mains.</summary>
        public BindableCollection<MainsAmplifierData> Amplifiers { get; }

        /// <summary>Raised after the rows have been refreshed, so the grid re-applies its filters.</summary>
        public event EventHandler DataRefreshed;

        /// <summary>
        /// Rebuilds the rows from the system's amplifiers that read their mains (keeping the rows of
        /// those still there) and reads their values again.
        /// </summary>
        public void RefreshData()
        {
            var rows = m_audioPluginHost.AudioSystem.Entities.OfType<IProvideMains>().OfType<RemoteableEntity>()
                .Select(a => Amplifiers.FirstOrDefault(x => x.Entity == a) ?? new MainsAmplifierData(a))
                .ToList();
            foreach (var row in rows)
            {
                row.Refresh();
            }

            if (!rows.SequenceEqual(Amplifiers))
            {
                Amplifiers.Clear();
                Amplifiers.AddRange(rows);
            }

            DataRefreshed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows the amplifier or rack in the workspace.</summary>
        public void SelectEntityInWorkspace(IEntity entity)
        {
            if (entity == null)
            {
                return;
            }

            IoC.Get<IWorkspace>().SelectEntityInWorkspace(entity);
        }

        public void TogglePhaseMeasurement(MainsAmplifierData amplifier)
        {
            toggle(amplifier, TextKeysHealthPlus.TEXT_Phases.GetString(), () => amplifier.Phase, MAX_PHASES);
        }

        public void ToggleVoltageMeasurement(MainsAmplifierData amplifier)
        {
            toggle(amplifier, TextKeysHealthPlus.TEXT_Voltage.GetString() + " (V)", () => amplifier.Voltage, MAX_VOLTAGE);
        }

        public void ToggleCurrentMeasurement(MainsAmplifierData amplifier)
        {
            toggle(amplifier, TextKeysHealthPlus.TEXT_Current.GetString() + " (A)", () => amplifier.Current, MAX_CURRENT);
        }

        public void TogglePowerMeasurement(MainsAmplifierData amplifier)
        {
            toggle(amplifier, TextKeysHealthPlus.TEXT_Power.GetString() + " (VA)", () => amplifier.Power, MAX_POWER);
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            RefreshData();
        }

        /// <summary>Sends one mains value of the amplifier to the measurements page, or takes it back from there.</summary>
        private void toggle(MainsAmplifierData amplifier, string parameter, Func<double> readValue, double max)
        {
            if (amplifier?.Entity == null)
            {
                return;
            }

            m_measurements.ToggleMeasurement(amplifier.Entity, parameter,
                () => new MeasurementItem(amplifier.Entity, parameter, amplifier.Entity.Name, readValue, 0, max));
        }
    }
}
