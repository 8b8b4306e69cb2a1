/*
 * Holds a speaker configuration's equalization curve files and a way's rated power and tap data.
 * Each class can write itself into a BaseStatus registry and rebuild itself from one.
 * ManufacturerEqCategory keeps named curve files in an observable dictionary and treats the "FLAT"
 * name specially: it resolves to one shared Flat instance, but only while FlatCurveAvailable is
 * set. RatedPowerConfiguration owns its RatedPowerTapsConfiguration children and keeps each
 * child's Parent pointing back at it. Status keys for list items carry an index suffix
 * ("Curves.0", "Tapses.0"), and SetStatus discards the existing items before re-adding them from
 * those keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Entities.RoutingLayout.Enums;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Windows.RoutingLayout
{
    [Serializable]
    public class ManufacturerEqCurveFile : PropertyChangedBase
    {
        public const string FLAT_NAME = "FLAT";

        public string Name { get; private set; }
        public AudioSystemStatusEntity Status { get; set; }
        public Dictionary<string, string> StatusPreset { get; set; }

        /// <summary>
        /// GetCurveFile hands back this same object from every category, so any change to its
        /// settable Status or StatusPreset is seen by all of them.
        /// </summary>
        public static readonly ManufacturerEqCurveFile Flat = new ManufacturerEqCurveFile(FLAT_NAME, new AudioSystemStatusEntity());

        public ManufacturerEqCurveFile(string name, AudioSystemStatusEntity status)
            : this(name, status, null)
        {
        }

        public ManufacturerEqCurveFile(string name, Dictionary<string, string> statusPreset)
            : this(name, null, statusPreset)
        {
        }

        /// <summary>
        /// Either status or statusPreset may be null; SetStatus only builds an instance when at
        /// least one of them is present.
        /// </summary>
        public ManufacturerEqCurveFile(string name, AudioSystemStatusEntity status, Dictionary<string, string> statusPreset)
        {
            Name = name;
            Status = status;
            StatusPreset = statusPreset;
        }
    }

    [Serializable]
    public class ManufacturerEqCategory : ChildBase<SpeakerConfiguration>, IHaveManufacturerEqCategoryInfo, IStatusAware
    {
        private string m_defaultCurve;
        private bool m_flatCurveAvailable;

        public string DefaultCurve
        {
            get { return m_defaultCurve; }
            set
            {
                if (m_defaultCurve == value)
                {
                    return;
                }
                m_defaultCurve = value;
                OnPropertyChanged("DefaultCurve");
            }
        }

        public bool FlatCurveAvailable
        {
            get { return m_flatCurveAvailable; }
            set
            {
                if (m_flatCurveAvailable == value)
                {
                    return;
                }
                m_flatCurveAvailable = value;
                OnPropertyChanged("FlatCurveAvailable");
            }
        }

        IReadOnlyDictionary<string, ManufacturerEqCurveFile> IHaveManufacturerEqCategoryInfo.CurvesFiles => CurvesFiles;

        public int MaxFiltersCount { get; set; }
        public int Index { get; private set; }

        public ObservableDictionary<string, ManufacturerEqCurveFile> CurvesFiles { get; private set; }

        /// <summary>
        /// A new category starts with FLAT as its default and with flat available, the same values
        /// ResetInfosToDefault restores; MaxFiltersCount starts at 0.
        /// </summary>
        public ManufacturerEqCategory(SpeakerConfiguration parent, int index)
        {
            CurvesFiles = new ObservableDictionary<string, ManufacturerEqCurveFile>();
            Parent = parent;
            Index = index;
            m_defaultCurve = ManufacturerEqCurveFile.FLAT_NAME;
            m_flatCurveAvailable = true;
        }

        /// <summary>
        /// Lookup runs in a fixed order. A blank name gives null. FLAT is answered from the shared
        /// Flat object, or null when flat is disabled, without looking in CurvesFiles, so a curve
        /// stored there under the key "FLAT" is never returned. Any other name comes from the
        /// dictionary, and a missing name gives null.
        /// </summary>
        public ManufacturerEqCurveFile GetCurveFile(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }
            if (name == ManufacturerEqCurveFile.FLAT_NAME)
            {
                return FlatCurveAvailable ? ManufacturerEqCurveFile.Flat : null;
            }
            if (!CurvesFiles.TryGetValue(name, out var toReturn))
            {
                return null;
            }
            return toReturn;
        }

        /// <summary>
        /// Can return null, for example when DefaultCurve names a curve that is not in CurvesFiles,
        /// or is FLAT while FlatCurveAvailable is false.
        /// </summary>
        public ManufacturerEqCurveFile GetDefaultCurve()
        {
            return GetCurveFile(DefaultCurve);
        }

        /// <summary>
        /// MaxFiltersCount is not touched here.
        /// </summary>
        public void ResetInfosToDefault()
        {
            DefaultCurve = ManufacturerEqCurveFile.FLAT_NAME;
            FlatCurveAvailable = true;
            CurvesFiles.Clear();
        }

        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
        {
            var st = new BaseStatus
            {
                Registry =
                {
                    {"DefaultCurve", DefaultCurve},
                    {"FlatCurveAvailable", FlatCurveAvailable},
                    {"MaxFiltersCount", MaxFiltersCount},
                }
            };

            // Curves are numbered by their position in the enumeration, not by their dictionary
            // key. For example, curves "A" and "B" are written as "Curves.0" and "Curves.1", and
            // SetStatus gets each key back from the child's Name.
            var vals = CurvesFiles.Values.ToList();
            for (var idx = 0; idx < vals.Count; ++idx)
            {
                var idxStr = $"Curves.{idx}";
                var statusChild = new BaseStatus
                {
                    Registry =
                    {
                        {"Name", vals[idx].Name},
                        {"Status", vals[idx].Status},
                        {"StatusPreset", vals[idx].StatusPreset},
                    }
                };
                st.Registry.Add(idxStr, statusChild);
            }

            return st;
        }

        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            // Curves that are absent from the status are dropped, because the dictionary is
            // emptied before the "Curves." entries are read.
            CurvesFiles.Clear();

            status.RestoreProperty<string>("DefaultCurve", v => DefaultCurve = v);
            status.RestoreProperty<bool>("FlatCurveAvailable", v => FlatCurveAvailable = v);
            status.RestoreProperty<int>("MaxFiltersCount", v => MaxFiltersCount = v);
            foreach (var kv in status.Registry.Where(x => x.Key.StartsWith("Curves.")))
            {
                // Every entry whose key starts with "Curves." must hold a BaseStatus; any other
                // value type throws InvalidCastException at this cast.
                var statusChild = (BaseStatus)kv.Value;

                string name = null;
                // An entry with no restorable Name, or with an empty one, is skipped because the
                // name becomes the dictionary key.
                if (!statusChild.RestoreProperty<string>("Name", v => name = v))
                {
                    continue;
                }
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }
                AudioSystemStatusEntity statusEntity = null;
                statusChild.RestoreProperty<AudioSystemStatusEntity>("Status", v => statusEntity = v);
                Dictionary<string, string> statusPreset = null;
                statusChild.RestoreProperty<Dictionary<string, string>>("StatusPreset", v => statusPreset = v);
                // A curve is kept only if it has a status entity, a preset or both; an entry with
                // neither is ignored.
                if (statusPreset == null && statusEntity == null)
                {
                    continue;
                }

                var value = new ManufacturerEqCurveFile(name, statusEntity, statusPreset);
                CurvesFiles.Add(value.Name, value);
            }
        }
    }

    [Serializable]
    public class RatedPowerConfiguration : ChildBase<WayConfiguration>, IHaveRatedPowerInfo, IStatusAware
    {
        private double m_impedance;
        private double m_power;
        /// <summary>
        /// The writable backing list. Outside code sees it only through the read-only Tapses
        /// wrapper, so items are added and removed only via AddTaps and RemoveTaps, which also
        /// manage each item's Parent.
        /// </summary>
        private readonly System.Collections.ObjectModel.ObservableCollection<RatedPowerTapsConfiguration> m_tapses;

        public double Power
        {
            get { return m_power; }
            set
            {
                if (m_power == value)
                {
                    return;
                }
                m_power = value;
                OnPropertyChanged("Power");
            }
        }

        public double Impedance
        {
            get { return m_impedance; }
            set
            {
                if (m_impedance == value)
                {
                    return;
                }
                m_impedance = value;
                OnPropertyChanged("Impedance");
            }
        }

        IReadOnlyList<IHaveRatedPowerTapsInfo> IHaveRatedPowerInfo.Tapses => Tapses;

        public System.Collections.ObjectModel.ReadOnlyObservableCollection<RatedPowerTapsConfiguration> Tapses { get; private set; }

        public RatedPowerConfiguration(WayConfiguration parent)
        {
            Parent = parent;
            m_tapses = new System.Collections.ObjectModel.ObservableCollection<RatedPowerTapsConfiguration>();
            Tapses = m_tapses.AsReadOnlyObservable();
        }

        /// <summary>
        /// After deserialization, points every taps item's Parent back at this instance so each
        /// child's link matches the collection it sits in.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserialized(System.Runtime.Serialization.StreamingContext c)
        {
            foreach (var tapse in Tapses)
            {
                tapse.Parent = this;
            }
        }

        public RatedPowerTapsConfiguration AddTaps()
        {
            var toAdd = new RatedPowerTapsConfiguration(this);
            m_tapses.Add(toAdd);
            return toAdd;
        }

        /// <summary>
        /// Returns true only when the item was in the list and was removed, and in that case its
        /// Parent is cleared. Otherwise false is returned, but an item that still names this
        /// instance as its parent is detached anyway.
        /// </summary>
        public bool RemoveTaps(RatedPowerTapsConfiguration taps)
        {
            if (m_tapses.Contains(taps) && m_tapses.Remove(taps))
            {
                taps.Parent = null;
                return true;
            }
            if (taps.Parent == this)
            {
                taps.Parent = null;
            }
            return false;
        }

        public void ResetInfosToDefault()
        {
            Power = 0;
            Impedance = 0;
            m_tapses.Clear();
        }

        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
        {
            var st = new BaseStatus
            {
                Registry =
                {
                    {"Power", Power},
                    {"Impedance", Impedance},
                }
            };

            // Each taps item is nested under its position; for example, two items are written as
            // "Tapses.0" and "Tapses.1", each holding that child's own status.
            for (var idx = 0; idx < Tapses.Count; ++idx)
            {
                var idxStr = $"Tapses.{idx}";
                st.Registry.Add(idxStr, Tapses[idx].GetStatus(operation));
            }

            return st;
        }

        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            // Iterates over a ToList copy because RemoveTaps changes the collection that Tapses
            // wraps while the loop runs.
            foreach (var taps in Tapses.ToList())
            {
                RemoveTaps(taps);
            }

            status.RestoreProperty<double>("Power", v => Power = v);
            status.RestoreProperty<double>("Impedance", v => Impedance = v);

            // Children are recreated in the order the registry yields matching keys. The numeric
            // suffix is not parsed, so it does not decide the order.
            foreach (var kv in status.Registry.Where(x => x.Key.StartsWith("Tapses.")))
            {
                var st = (BaseStatus)kv.Value;

                var child = AddTaps();
                child.SetStatus(st, operation);
            }
        }
    }

    [Serializable]
    public class RatedPowerTapsConfiguration : ChildBase<RatedPowerConfiguration>, IHaveRatedPowerTapsInfo, IStatusAware
    {
        private IReadOnlyList<double> m_taps;
        private RatedPowerTapsVoltage m_voltage;

        public RatedPowerTapsVoltage Voltage
        {
            get { return m_voltage; }
            set
            {
                if (m_voltage == value)
                {
                    return;
                }
                m_voltage = value;
                OnPropertyChanged("Voltage");
            }
        }

        /// <summary>
        /// The setter compares references, so assigning a different list with equal contents still
        /// raises PropertyChanged.
        /// </summary>
        public IReadOnlyList<double> Taps
        {
            get { return m_taps; }
            set
            {
                if (m_taps == value)
                {
                    return;
                }
                m_taps = value;
                OnPropertyChanged("Taps");
            }
        }

        public RatedPowerTapsConfiguration(RatedPowerConfiguration parent)
        {
            Parent = parent;
            Taps = new List<double>();
        }

        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
        {
            // Voltage is stored as an int and cast back in SetStatus, so any int is accepted, even
            // one that is not a defined RatedPowerTapsVoltage member.
            return new BaseStatus
            {
                Registry =
                {
                    {"Voltage", (int)Voltage},
                    {"Taps", Taps}
                }
            };
        }

        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            status.RestoreProperty<int>("Voltage", v => Voltage = (RatedPowerTapsVoltage)v);
            status.RestoreProperty<IReadOnlyList<double>>("Taps", v => Taps = v);
        }
    }
}
