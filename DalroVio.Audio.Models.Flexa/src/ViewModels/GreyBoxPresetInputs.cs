/*
 * Holds the amplifier inputs for a greybox preset and derives voltage, gain and filter notes from
 * them through chained property setters. The constructor builds a preset table that maps amplifier
 * model ids to a power value, then resets the other inputs. Setting AmpPower or Impedence
 * recomputes AmpMaxVolt, and each change of AmpMaxVolt rewrites GainDescription. ListenerDistance
 * decides FilterNoteDescription. ResetPresetByModel restores the defaults and selects the preset
 * whose ids contain a given model, and selecting a preset pushes its value into AmpPower.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.GreyBoxes;
using DalroVio.Audio.Interfaces;
using DalroVio.Audio.Models.Base;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Models.Flexa.Utility.Backup;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Globalization;
using DalroVio.MVVM;
using XSeriesConverter = DalroVio.Audio.GreyBoxes.XSeriesManager.XSeriesConverter;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class GreyBoxPresetInputs : PropertyChangedBase
    {
        #region AdvanceEqGain
        /// <summary>
        /// Holds the single 32 dB entry built in the constructor, exposed through a read-only
        /// wrapper.
        /// </summary>
        public ReadOnlyCaliburnBindableCollection<float> SupportedAmpGain { get; private set; }
        /// <summary>
        /// ListenerDistance is set before ResetToDefault, which does not touch it. No preset is
        /// selected here, so SelectedAmplifierPreset stays null until ResetPresetByModel runs.
        /// </summary>
        public GreyBoxPresetInputs()
        {
            var gainLevels = new BindableCollection<float>
            {
                32.0f,
            };
            SupportedAmpGain = gainLevels.AsReadOnly();
            // Each model id appears in exactly one entry; a duplicate would make SingleOrDefault
            // in ResetPresetByModel throw. The first entry has no ids and serves as the fallback.
            AmplifierPresets = new List<ModelPresetInfo>(new[] { 
                new ModelPresetInfo {Name="No Preset", Ids = new List<string>(), Value = 1600},
                new ModelPresetInfo {Name=XSeries, Ids = new List<string>(new[]{"D4", "D8", "D4_ND", "D8_ND", "D4p"}), Value = 1600},
                new ModelPresetInfo {Name=TSeries, Ids = new List<string>(new[]{"D302", "D304", "D602", "D604"}), Value = 1200},
                new ModelPresetInfo { Name=Ottocanali12K4, Ids = new List<string>(new[]{"D12K4", "D12K4_ND"}), Value = 850},
                new ModelPresetInfo { Name=Ottocanali8K4, Ids = new List<string>(new[]{"D8K4", "D8K4_ND"}), Value = 600},
                new ModelPresetInfo { Name=Ottocanali4K4, Ids = new List<string>(new[]{"D4K4", "D4K4_ND"}), Value = 250},
                new ModelPresetInfo { Name=Quattrocanali4804, Ids = new List<string>(new[]{"DQ4804-4804"}), Value = 1200},
                new ModelPresetInfo { Name=Quattrocanali2404, Ids = new List<string>(new[]{"DQ2404-2404"}), Value = 600},
                new ModelPresetInfo { Name=Quattrocanali1204, Ids = new List<string>(new[]{"DQ1204-2404"}), Value = 300},
                new ModelPresetInfo { Name=Duecanali1604, Ids = new List<string>(new[]{"DQ1604-1604"}), Value = 800},
                new ModelPresetInfo { Name=Duecanali0804, Ids = new List<string>(new[]{"DQ0804-1604"}), Value = 400},
            });
            ListenerDistance = (int)WHRDistance.Near;
            ResetToDefault();
        }

        /// <summary>
        /// Example: model "D8K4_ND" matches the Ottocanali 8K4 entry, so AmpPower becomes 600. An
        /// unknown model matches nothing and falls back to "No Preset" with 1600.
        /// </summary>
        public void ResetPresetByModel(string model)
        {
            ResetToDefault();
            var model1 = model;
            var preset = AmplifierPresets.SingleOrDefault(s => s.Ids.Contains(model1));
            // The current selection is cleared first so that the setter always runs ApplyPreset,
            // even when the chosen preset equals the current one.
            m_selectedAmplifierPreset = null;
            SelectedAmplifierPreset = preset ?? AmplifierPresets.First();
        }

        /// <summary>
        /// Order matters for AmpMaxVolt: the Impedence and AmpPower setters each may recompute it,
        /// and the final assignment of 113 then replaces whatever they produced.
        /// </summary>
        private void ResetToDefault()
        {
            // A new list is built on each call, and the setter compares by reference, so every
            // reset raises a notification for Impedences.
            Impedences = new List<int> { 2, 4, 6, 8, 12, 16 };
            AmpGain = (int)GainValue.Gain32dB;
            // GainConsidered is reloaded from localized resources on each reset.
            GainConsidered = LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.Instance.Greybox_GainConsidered.Key);

            var resetampimp = AmplifierIMP.Default;
			Impedence = (int)resetampimp;
			AmpPower = 1600;
			AmpMaxVolt = 113;
        }

        /// <summary>
        /// Only changed values set off recomputation. After a reset the power is 1600, so X-Series
        /// (1600) leaves AmpPower and AmpMaxVolt (113) untouched. T-Series (1200) runs the AmpPower
        /// setter and recomputes AmpMaxVolt from 1200 and the current impedance.
        /// </summary>
        private void ApplyPreset(int value)
        {
            AmpGain = (int)GainValue.Gain32dB;
			Impedence = (int)AmplifierIMP.Default;
			AmpPower = value;
        }
        #endregion

        #region Constants

        /// <summary>
        /// Display names, used only as Name values in the constructor's preset table.
        /// </summary>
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
        #endregion Constants

        #region Properties

        private ModelPresetInfo m_selectedAmplifierPreset;
        /// <summary>
        /// ModelPresetInfo does not override Equals, so this check compares references. The value
        /// must not be null because Equals is called on it. A different instance applies its Value
        /// before the notification is raised.
        /// </summary>
        public ModelPresetInfo SelectedAmplifierPreset
        {
            get
            {
                return m_selectedAmplifierPreset;
            }
            set
            {
                if (value.Equals(m_selectedAmplifierPreset))
                    return;
                m_selectedAmplifierPreset = value;
                ApplyPreset(value.Value);
                NotifyOfPropertyChange(() => this.SelectedAmplifierPreset);
            }
        }

        /// <summary>
        /// Built once in the constructor; the fallback in ResetPresetByModel relies on its first
        /// entry.
        /// </summary>
        public IList<ModelPresetInfo> AmplifierPresets { get; private set; }

        private float _ampGain;

        public float AmpGain
        {
            get
            {
                return _ampGain;
            }
            set
            {
                if (value.Equals(_ampGain))
                    return;
                _ampGain = value;
                NotifyOfPropertyChange(() => this.AmpGain);
            }
        }

        private int _ampPower;

        /// <summary>
        /// Notifies first, then recomputes AmpMaxVolt from the new power and the current Impedence,
        /// which can in turn refresh GainDescription.
        /// </summary>
        public int AmpPower
        {
            get
            {
                return _ampPower;
            }
            set
            {
                if (value == _ampPower)
                    return;
                _ampPower = value;
                NotifyOfPropertyChange(() => this.AmpPower);
                AmpMaxVolt = XSeriesConverter.CalculateAmpMaxVolt(value, Impedence);
            }
        }

        private int _ampMaxVolt;

        /// <summary>
        /// Each real change rebuilds GainDescription by formatting the localized template with the
        /// gain that XSeriesConverter derives from this voltage.
        /// </summary>
        public int AmpMaxVolt
        {
            get
            {
                return _ampMaxVolt;
            }
            set
            {
                if (value == _ampMaxVolt)
                    return;
                _ampMaxVolt = value;
                NotifyOfPropertyChange(() => this.AmpMaxVolt);
                GainDescription = string.Format(LocalizationTable.GREYBOXNOTE_gainAdvEQDescription, XSeriesConverter.GetAdvanceEqGain(value));
            }
        }

        private int _listenerDistance;

        /// <summary>
        /// The filter note is shown only when the converter reports low-pass or peaking for this
        /// distance; otherwise it is cleared to an empty string.
        /// </summary>
        public int ListenerDistance
        {
            get
            {
                return _listenerDistance;
            }
            set
            {
                if (value == _listenerDistance)
                    return;
                _listenerDistance = value;
                NotifyOfPropertyChange(() => this.ListenerDistance);
                FilterNoteDescription = XSeriesConverter.LowPassIsEnable(value) || XSeriesConverter.PeakingEnable(value) ? LocalizationTable.GREYBOXNOTE_peakingSpkEQDescription : string.Empty;
            }
        }

        private List<int> _impedences;

        public List<int> Impedences
        {
            get
            {
                return _impedences;
            }
            set
            {
                if (Equals(value, _impedences))
                    return;
                _impedences = value;
                NotifyOfPropertyChange(() => this.Impedences);
            }
        }

        private int _impedence;

        /// <summary>
        /// Recomputes AmpMaxVolt from the stored power field and the new impedance. The AmpPower
        /// setter does the same from its side, so the voltage always reflects the latest values of
        /// both.
        /// </summary>
        public int Impedence
        {
            get
            {
                return _impedence;
            }
            set
            {
                if (value == _impedence)
                    return;
                _impedence = value;
                NotifyOfPropertyChange(() => this.Impedence);
                AmpMaxVolt = XSeriesConverter.CalculateAmpMaxVolt(_ampPower, value);
            }
        }

        private int m_MinimumHPFilterFreq;

        /// <summary>
        /// Neither filter frequency feeds any derived property in this class; their setters only
        /// notify.
        /// </summary>
        public int MinimumHPFilterFreq
        {
            get { return m_MinimumHPFilterFreq; }
            set
            {
                if (value == m_MinimumHPFilterFreq) return;
                m_MinimumHPFilterFreq = value;
                NotifyOfPropertyChange(() => MinimumHPFilterFreq);
            }
        }

        private int m_HPFilterFreq;

        public int HPFilterFreq
        {
            get { return m_HPFilterFreq; }
            set
            {
                if (value == m_HPFilterFreq) return;
                m_HPFilterFreq = value;
                NotifyOfPropertyChange(() => HPFilterFreq);
            }
        }

        private string _filterNoteDescription;

        public string FilterNoteDescription
        {
            get
            {
                return _filterNoteDescription;
            }
            set
            {
                if (value == _filterNoteDescription)
                    return;
                _filterNoteDescription = value;
                NotifyOfPropertyChange(() => this.FilterNoteDescription);
            }
        }

        private string m_gainDescription;
        public string GainDescription
        {
            get
            {
                return m_gainDescription;
            }
            set
            {
                if (value == m_gainDescription) return;
                m_gainDescription = value;
                NotifyOfPropertyChange(() => GainDescription);
              
            }
        }

        private string m_gainConsidered;
        public string GainConsidered
        {
            get
            {
                return m_gainConsidered;
            }
            set
            {
                if (value == m_gainConsidered) return;
                m_gainConsidered = value;
                NotifyOfPropertyChange(() => GainConsidered);
               
            }
        }

        #endregion Properties

        /// <summary>
        /// Ids is matched against a model string with Contains. The constructor's empty list keeps
        /// Ids non-null for presets built without ids.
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
