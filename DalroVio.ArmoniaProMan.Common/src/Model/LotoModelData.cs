/*
 * A settings record extending ModelData with plain auto-properties. Unlike LotoBank, setting these
 * raises no change notification. There is no constructor, so LotoBanks and Gains stay null until
 * assigned. Every colour and enum property starts at its enum's zero value.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using Newtonsoft.Json;
using DalroVio.ArmoniaProMan.Common.Converters;
using DalroVio.Audio.Entities.Serialization;
using DalroVio.Audio.Entities.RoutingLayout.Enums;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    public class LotoModelData : ModelData
    {
        public int InputSourceCount { get; set; }

        public int AnalogSourceCount { get; set; }

        public string ConfigurationUniqueId { get; set; }

        public bool IsLastBankReservedToUser { get; set; }

        public bool HasAES3 { get; set; }

        public bool IsBasic { get; set; }

        /// <summary>
        /// The collection notifies about item changes, but replacing the whole property does not.
        /// </summary>
        public BindableCollection<LotoBank> LotoBanks { get; set; }

        public int SelectedMemoryBanks { get; set; }

        /// <summary>
        /// Unsigned, so it cannot hold negative values.
        /// </summary>
        public uint ASPKLibraryRevision { get; set; }

        public bool MemoryNavigationBankMode { get; set; }

        public bool EnergySaveModeMute { get; set; }

        public bool CanEnergySaveModeSetSDPWS { get; set; }

        /// <summary>
        /// Null until assigned, and nothing here fixes its length.
        /// </summary>
        public List<double> Gains { get; set; }

        public bool TestSysModeSpeaker { get; set; }

        public bool ExternalVolumePOTsEnable { get; set; }

        public bool IsUserInteractionDisplay { get; set; }

        public string FirmwareDisplaySplashScreen { get; set; }

        public double GlobalSensitivity { get; set; }

        /// <summary>
        /// These LED colour settings use the same enum as LotoBank.BankColor.
        /// </summary>
        public LotoLedColorsEnum OnExternalLedColor { get; set; }

        public LotoLedColorsEnum MatchingExternalLedColor { get; set; }

        public LotoLedColorsEnum InputClipExternalLedColor { get; set; }

        public LotoLedColorsEnum OutpuClipExternalLedColor { get; set; }

        public LotoLedColorsEnum OutputLimitExternalLedColor { get; set; }

        public LotoLedColorsEnum EnergySaveExternalLedColor { get; set; }

        public SpareButtonModeEnum SpareButtonMode { get; set; }

        public AvailableColorsPaletteEnum SelectedColorPalette { get; set; }

        public SpeakerImageSize ImageAspectRatio { get; set; }

    }
}
