/*
 * Holds the amplifier inputs for a settings form and keeps the derived values in step through a
 * chain of setters. Changing power or impedance recomputes the maximum voltage through the
 * converter. Changing the maximum voltage rebuilds the gain description, and changing the listener
 * distance rebuilds the filter note. A preset carries a power value. Choosing one resets gain and
 * impedance and applies its power, which runs that same chain. ResetPresetByModel maps a model id
 * to its preset, and unknown ids fall back to the first entry.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Caliburn.Micro;
    using Globalization;
    using Globalization.Extensions;
    using MVVM.Windows.Collections;

    public class GreyBoxPresetInputs : PropertyChangedBase
    {
        private const string Quattrocanali4804 = "Quattrocanali 4804";
        private const string Quattrocanali2404 = "Quattrocanali 2404";
        private const string Quattrocanali1204 = "Quattrocanali 1204";
        private const string Duecanali1604 = "Duecanali 1604";
        private const string Duecanali0804 = "Duecanali 0804";
        private const string Ottocanali12K4 = "Ottocanali 12K4";
        private const string Ottocanali8K4 = "Ottocanali 8K4";
        private const string Ottocanali4K4 = "Ottocanali 4K4";
        private const string XSeries = "X-Series";
        private const string TSeries = "T-Series";

        private ModelPresetInfo m_selectedAmplifierPreset;
        private float _ampGain;
        private int _ampPower;
        private int _ampMaxVolt;
        private int _listenerDistance;
        private List<int> _impedences;
        private int _impedence;
        private int m_MinimumHPFilterFreq;
        private int m_HPFilterFreq;
        private string _filterNoteDescription;
        private string m_gainDescription;
        private string m_gainConsidered;

        /// <summary>
        /// Offers only 32 as a gain choice, which matches the gain that ResetToDefault and
        /// ApplyPreset always set.
        /// </summary>
        public ReadOnlyCaliburnBindableCollection<float> SupportedAmpGain { get; private set; }

        public GreyBoxPresetInputs()
        {
            var sg = BindableCollectionExtensions.AsReadOnly(new BindableCollection<float> { 32 });

            SupportedAmpGain = sg;

            // Each id appears in only one entry, so the lookup by model finds one preset or none.
            // The first entry has no ids, so it is matched only as the fallback for an unknown
            // model.
            AmplifierPresets = new List<ModelPresetInfo>
            {
                new ModelPresetInfo { Name = "No Preset", Ids = new List<string>(), Value = 1600},
                new ModelPresetInfo { Name = XSeries, Ids = new List<String>{"D4","D8","D4_ND","D8_ND","D4p"}, Value = 1600 },
                new ModelPresetInfo { Name = TSeries, Ids = new List<String>{ "D302","D304","D602","D604" }, Value = 1200 },
                new ModelPresetInfo { Name = Ottocanali12K4, Ids = new List<String>{ "D12K4", "D12K4_ND" }, Value = 850 },
                new ModelPresetInfo { Name = Ottocanali8K4, Ids = new List<String>{ "D8K4", "D8K4_ND" }, Value = 600 },
                new ModelPresetInfo { Name = Ottocanali4K4, Ids = new List<String>{ "D4K4", "D4K4_ND" }, Value = 250 },
                new ModelPresetInfo { Name = Quattrocanali4804, Ids = new List<String>{ "DQ4804-4804" }, Value = 1200 },
                new ModelPresetInfo { Name = Quattrocanali2404, Ids = new List<String>{ "DQ2404-2404" }, Value = 600 },
                new ModelPresetInfo { Name = Quattrocanali1204, Ids = new List<String>{ "DQ1204-2404" }, Value = 300 },
                new ModelPresetInfo { Name = Duecanali1604, Ids = new List<String>{ "DQ1604-1604" }, Value = 800 },
                new ModelPresetInfo { Name = Duecanali0804, Ids = new List<String>{ "DQ0804-1604" }, Value = 400 }
            };

            // This runs before ResetToDefault and changes the distance from 0 to 1, so
            // FilterNoteDescription is computed once during construction.
            ListenerDistance = 1;

            ResetToDefault();
        }

        public void ResetPresetByModel(string model)
        {
            ResetToDefault();
            // For example, an id listed under the 600 W entry selects that entry, while an unknown
            // id gets the first entry, whose power is 1600.
            var preset = AmplifierPresets.SingleOrDefault(s => s.Ids.Contains(model)) ?? AmplifierPresets.First();
            // The current selection is cleared first so that the setter always runs ApplyPreset,
            // even when the preset found is the one already selected.
            m_selectedAmplifierPreset = null;
            SelectedAmplifierPreset = preset;
        }

        private void ResetToDefault()
        {
            // The order of these steps matters. Setting impedence to 8 recomputes the voltage from
            // the current power, and setting power to 1600 recomputes it again. The final
            // assignment of 113 then replaces whatever the converter produced. If the converter's
            // result was already 113, that setter returns early and the gain description it built
            // stays.
            Impedences = new List<int> { 2, 4, 6, 8, 12, 16 };
            AmpGain = 32;
            GainConsidered = LocalizationManager.GetResource<string>(Audio.Models.Flexa.Localization.TextKeysFlexa.Greybox_GainConsidered);
            Impedence = 8;
            AmpPower = 1600;
            AmpMaxVolt = 113;
        }

        /// <summary>
        /// Gain and impedence are usually already 32 and 8 after ResetToDefault, so often only
        /// power changes. With 600, AmpPower changes from 1600 and the maximum voltage is
        /// recomputed from 600 and 8. With 1600, the power setter returns early and the voltage
        /// stays 113.
        /// </summary>
        private void ApplyPreset(int value)
        {
            AmpGain = 32;
            Impedence = 8;
            AmpPower = value;
        }

        public ModelPresetInfo SelectedAmplifierPreset
        {
            get { return m_selectedAmplifierPreset; }
            set
            {
                // ModelPresetInfo does not override Equals, so this compares references. A null
                // argument would throw here before any comparison.
                if (value.Equals(m_selectedAmplifierPreset))
                    return;

                m_selectedAmplifierPreset = value;
                ApplyPreset(value.Value);
                NotifyOfPropertyChange("SelectedAmplifierPreset");
            }
        }

        public IList<ModelPresetInfo> AmplifierPresets { get; private set; }

        public float AmpGain
        {
            get { return _ampGain; }
            set
            {
                if (value.Equals(_ampGain)) return;
                _ampGain = value;
                NotifyOfPropertyChange("AmpGain");
            }
        }

        // Expressed in Watt
        public int AmpPower
        {
            get { return _ampPower; }
            set
            {
                if (value == _ampPower) return;
                _ampPower = value;
                NotifyOfPropertyChange("AmpPower");

                // Uses the impedence held at the time of the call. This is why ResetToDefault sets
                // impedence before power.
                AmpMaxVolt = DalroVio.Audio.GreyBoxes.XSeriesManager.XSeriesConverter.CalculateAmpMaxVolt(value, Impedence);
            }
        }

        public int AmpMaxVolt
        {
            get { return _ampMaxVolt; }
            set
            {
                if (value == _ampMaxVolt) return;
                _ampMaxVolt = value;
                NotifyOfPropertyChange("AmpMaxVolt");

                // The description always follows the voltage value, including the fixed 113 set by
                // ResetToDefault.
                GainDescription = String.Format(Audio.Models.Flexa.Localization.TextKeysFlexa.GreyBox_GainDesc.GetString(), DalroVio.Audio.GreyBoxes.XSeriesManager.XSeriesConverter.GetAdvanceEqGain(value));
            }
        }

        public int ListenerDistance
        {
            get { return _listenerDistance; }
            set
            {
                if (value == _listenerDistance) return;
                _listenerDistance = value;
                NotifyOfPropertyChange("ListenerDistance");
                // Shows the localized note when either converter check passes for this distance,
                // and otherwise an empty string.
                FilterNoteDescription = (DalroVio.Audio.GreyBoxes.XSeriesManager.XSeriesConverter.LowPassIsEnable(value) || DalroVio.Audio.GreyBoxes.XSeriesManager.XSeriesConverter.PeakingEnable(value)) ? Audio.Models.Flexa.Localization.TextKeysFlexa.GreyBox_PeakingDesc.GetString() : string.Empty;
            }
        }
        public List<int> Impedences
        {
            get { return _impedences; }
            set
            {
                if (Equals(value, _impedences)) return;
                _impedences = value;
                NotifyOfPropertyChange("Impedences");
            }
        }
        public int Impedence
        {
            get { return _impedence; }
            set
            {
                if (value == _impedence) return;
                _impedence = value;

                NotifyOfPropertyChange("Impedence");
                // Reads the _ampPower field directly, so the voltage is recomputed with the
                // current power without going through the AmpPower setter.
                AmpMaxVolt = DalroVio.Audio.GreyBoxes.XSeriesManager.XSeriesConverter.CalculateAmpMaxVolt(_ampPower, value);
            }
        }
        public int MinimumHPFilterFreq
        {
            get { return m_MinimumHPFilterFreq; }
            set
            {
                if (value == m_MinimumHPFilterFreq) return;
                m_MinimumHPFilterFreq = value;
                NotifyOfPropertyChange("MinimumHPFilterFreq");
            }
        }
        public int HPFilterFreq
        {
            get { return m_HPFilterFreq; }
            set
            {
                if (value == m_HPFilterFreq) return;
                m_HPFilterFreq = value;
                NotifyOfPropertyChange("HPFilterFreq");
            }
        }

        public string FilterNoteDescription
        {
            get { return _filterNoteDescription; }
            set
            {
                if (value == _filterNoteDescription) return;
                _filterNoteDescription = value;
                NotifyOfPropertyChange("FilterNoteDescription");
            }
        }
        public string GainDescription
        {
            get { return m_gainDescription; }
            set
            {
                if (value == m_gainDescription) return;
                m_gainDescription = value;
                NotifyOfPropertyChange("GainDescription");
            }
        }
        public string GainConsidered
        {
            get { return m_gainConsidered; }
            set
            {
                if (value == m_gainConsidered) return;
                m_gainConsidered = value;
                NotifyOfPropertyChange("GainConsidered");
            }
        }

        /// <summary>
        /// Pairs a display name with a power value and the model ids that select it. The
        /// constructor gives it an empty id list, so Ids is not null unless it is assigned null.
        /// </summary>
        public class ModelPresetInfo
        {
            public ModelPresetInfo()
            {
                Ids = new List<string>();
            }

            public string Name { get; set; }
            public int Value { get; set; }
            public IEnumerable<string> Ids { get; set; }
        }
    }
}
