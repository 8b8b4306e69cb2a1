using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.GreyBoxes;
using DalroVio.Audio.Models.Flexa.ViewModels.InternalRoutingModels;
using DalroVio.Audio.Windows.RoutingLayout;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// The custom-load overlay of the speaker-presets screen: the library row selected when the
    /// overlay opens (a speaker preset or a grey box) and the device's speakers, whose ways the user
    /// associates with the preset's ways or the grey box's legs. The screen reads it back when the
    /// overlay closes.
    /// </summary>
    public class SpeakerPresetCustomLoadViewModel : PropertyChangedBase, IDisposable
    {
        #region Fields

        private List<CustomLoadSpeaker> m_availableSpeakers;
        private List<object> m_associableItems;

        #endregion // Fields

        #region Constructors

        public SpeakerPresetCustomLoadViewModel(InternalRoutingSpeakerPresetsViewModel parent)
        {
            DataRowView row = parent.SelectedRow;
            if (row != null)
            {
                SelectedGreyBox = readColumn(row, "GreyBox") as GreyBox;
                IsGreyBox = SelectedGreyBox != null;
                SpeakerConfig = readColumn(row, "Data") as SpeakerConfiguration;

                SelectedRowBrand = readColumn(row, "Brand")?.ToString();
                SelectedRowFamily = readColumn(row, "Family")?.ToString();
                SelectedRowModel = readColumn(row, "Model")?.ToString();
                SelectedRowApplication = readColumn(row, "Application")?.ToString();
                SelectedRowDescription = readColumn(row, "Description")?.ToString();
                SelectedRowPresetType = readColumn(row, "PresetType")?.ToString();
            }

            GreyBoxPresetInputs = new GreyBoxPresetInputs();

            // A grey box offers its legs, a speaker preset its ways.
            m_associableItems = IsGreyBox
                ? SelectedGreyBox.Legs.Cast<object>().ToList()
                : SpeakerConfig?.Ways.Cast<object>().ToList() ?? new List<object>();

            m_availableSpeakers = new List<CustomLoadSpeaker>();
            InternalRoutingConfiguration configuration = parent.TempConfiguration;
            if (configuration != null)
            {
                foreach (InternalSpeakerConfiguration speaker in configuration.Speakers)
                {
                    var customSpeaker = new CustomLoadSpeaker { Index = speaker.Index };
                    customSpeaker.Ways = speaker.Ways
                        .Select(way => new CustomLoadWay(customSpeaker)
                        {
                            Index = way.Index,
                            Name = way.Name,
                            State = way.State,
                            IsBridged = way.IsBridged,
                            IsBridgeSlave = way.IsBridgeSlave
                        })
                        .ToList();
                    m_availableSpeakers.Add(customSpeaker);
                }
            }
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// The device's speakers, one entry a speaker with its ways.
        /// </summary>
        public List<CustomLoadSpeaker> AvailableSpeakers => m_availableSpeakers;

        /// <summary>
        /// What a way may be associated with: the grey box's legs or the preset's ways.
        /// </summary>
        public List<object> AssociableItems => m_associableItems;

        public bool IsGreyBox { get; private set; }

        public GreyBox SelectedGreyBox { get; private set; }

        public GreyBoxPresetInputs GreyBoxPresetInputs { get; private set; }

        public SpeakerConfiguration SpeakerConfig { get; private set; }

        public string SelectedRowBrand { get; private set; }

        public string SelectedRowFamily { get; private set; }

        public string SelectedRowModel { get; private set; }

        public string SelectedRowApplication { get; private set; }

        public string SelectedRowDescription { get; private set; }

        public string SelectedRowPresetType { get; private set; }

        #endregion // Properties

        #region Private methods

        /// <summary>
        /// The row's value in that column, null when the library has no such column or no value.
        /// </summary>
        private static object readColumn(DataRowView row, string column)
        {
            if (!row.Row.Table.Columns.Contains(column))
                return null;

            object value = row[column];
            return value == DBNull.Value ? null : value;
        }

        #endregion // Private methods

        #region IDisposable

        public void Dispose()
        {
            m_availableSpeakers.Clear();
            m_associableItems.Clear();
            SelectedGreyBox = null;
            SpeakerConfig = null;
        }

        #endregion // IDisposable
    }
}
