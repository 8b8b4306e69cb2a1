using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Models.Torvaza.ViewModels
{
    /// <summary>
    /// The internal routing of a Flexa as the Torvaza view shows it: the ways of the routing layout
    /// read from the device (a working copy), the speaker-preset library the user filters, and the
    /// way a library row is dragged onto; dropping imports the row's speaker preset there (the preset's
    /// ways from that way on become one speaker) and applies the layout to the device.
    /// </summary>
    public class InternalRoutingViewModel : PropertyChangedBase
    {
        #region Nested types

        /// <summary>
        /// One way of the working copy, as the view's way boxes show it.
        /// </summary>
        public class WayInfo
        {
            public WayInfo(WayConfiguration way)
            {
                Index = way.Index;
                Name = way.Name;
                IsBridged = way.IsBridged;
                IsBridgeSlave = way.IsBridgeSlave;
                SpeakerIndex = way.Parent?.Index ?? -1;
            }

            public int Index { get; }

            public string Name { get; }

            public bool IsBridged { get; }

            public bool IsBridgeSlave { get; }

            /// <summary>
            /// The speaker of the layout holding the way.
            /// </summary>
            public int SpeakerIndex { get; }
        }

        /// <summary>
        /// The filters of the speaker-library grid, kept for the whole session (every view filters
        /// with them): prefixes of brand, family, model and application, a ways count (0: any), and
        /// whether only presets that snap onto the ways are listed.
        /// </summary>
        public static class SpeakerLibraryFilters
        {
            public static bool ShowOnlySnappable { get; set; }

            public static string BrandFilter { get; set; }

            public static string FamilyFilter { get; set; }

            public static string ModelFilter { get; set; }

            public static string ApplicationFilter { get; set; }

            public static int WaysNumberFilter { get; set; }
        }

        #endregion

        #region Fields

        private readonly ObservableCollection<WayInfo> m_ways = new ObservableCollection<WayInfo>();
        private RoutingConfiguration m_tempConfiguration;
        private DataRowView m_selectedRow;
        private SpeakerConfiguration m_selectedSpeaker;
        private int m_snapToWay = -1;

        #endregion

        public InternalRoutingViewModel(Flexa.Flexa model, DataTable library)
        {
            Model = model;
            Library = library;
            Ways = new ReadOnlyObservableCollection<WayInfo>(m_ways);
        }

        #region Properties

        public Flexa.Flexa Model { get; }

        /// <summary>
        /// The speaker-preset library (one row a preset: its configuration in "Data", "Brand",
        /// "Family", "Model", "Application", "WaysNum", "IsSnappable").
        /// </summary>
        public DataTable Library { get; }

        public ReadOnlyObservableCollection<WayInfo> Ways { get; }

        /// <summary>
        /// The working copy of the device's routing layout.
        /// </summary>
        public RoutingConfiguration TempConfiguration
        {
            get { return m_tempConfiguration; }
            private set
            {
                m_tempConfiguration = value;
                OnPropertyChanged();
            }
        }

        public DataRowView SelectedRow
        {
            get { return m_selectedRow; }
            set
            {
                if (m_selectedRow == value)
                    return;

                m_selectedRow = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The selected row's speaker preset, read for this device (its status and ways' statuses);
        /// null until a row is converted.
        /// </summary>
        public SpeakerConfiguration SelectedSpeaker
        {
            get { return m_selectedSpeaker; }
            private set
            {
                m_selectedSpeaker = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The way a library row is dragged onto (-1: none).
        /// </summary>
        public int SnapToWay
        {
            get { return m_snapToWay; }
            set
            {
                if (m_snapToWay == value)
                    return;

                m_snapToWay = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the device's routing layout into the working copy.
        /// </summary>
        public void LoadActualConfigToTemp()
        {
            TempConfiguration = SpeakersConfigurationHelper.GetRoutingConfiguration(Model, false, false, false, false);
            updateWays();
        }

        /// <summary>
        /// Reads the speaker preset of the selected row for this device (a copy: the library's row
        /// stays as it is).
        /// </summary>
        public void ConvertSelectedRowDictionaryToEntity()
        {
            var configuration = SelectedRow?.Row.Table.Columns.Contains("Data") == true ? SelectedRow["Data"] as SpeakerConfiguration : null;
            if (configuration?.SpeakerPreset == null)
            {
                SelectedSpeaker = null;
                return;
            }

            var speaker = configuration.Clone();
            SpeakersConfigurationHelper.ReadFromSpeakerPreset(speaker, configuration.SpeakerPreset, Model);
            SelectedSpeaker = speaker;
        }

        /// <summary>
        /// Before the speaker preset manager opens on the selected row: its preset is read and the
        /// working copy is the device's layout.
        /// </summary>
        public void ImportSpeakerStatusFromManagerPreparation()
        {
            LoadActualConfigToTemp();
            ConvertSelectedRowDictionaryToEntity();
        }

        /// <summary>
        /// Imports the converted preset onto the way it was dropped on and applies the layout to the
        /// device; false (nothing applied) without a preset, a way, or room for the preset's ways.
        /// </summary>
        public bool ImportSpeakerStatusFromSnap()
        {
            int wayIndex = SnapToWay;
            SnapToWay = -1;
            if (SelectedSpeaker == null || wayIndex < 0)
                return false;

            if (TempConfiguration == null)
                LoadActualConfigToTemp();

            bool applied = SpeakersConfigurationHelper.MergeConfiguration(TempConfiguration, Model, SelectedSpeaker, wayIndex)
                && SpeakersConfigurationHelper.ActualizeRoutingConfig(Model, TempConfiguration);

            LoadActualConfigToTemp();
            return applied;
        }

        private void updateWays()
        {
            m_ways.Clear();
            foreach (var way in TempConfiguration?.Ways.OrderBy(x => x.Index) ?? Enumerable.Empty<WayConfiguration>())
                m_ways.Add(new WayInfo(way));
        }

        #endregion
    }
}
