/*
 * Tracks which transformer power tap each parallel unit of a speaker uses, keyed by unit index
 * from 0 to ParallelSize - 1. A global selection drawn from AvailablePowerTaps is the fallback for
 * every unit. RegenerateSettings trims and fills the Transformers map, and it replaces any unit
 * entry that no longer matches the global tap's kind. The settings subscribe to the parent
 * speaker's PropertyChanged event, so a change to ParallelSize reshapes the map. SetAvailableTaps
 * and SetGlobalSelected are the entry points for changing the choices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Windows.Speakers
{
    public class SpeakerTransformerSettings : ChildBase<ISpeaker>, IStatusAware
    {
        private IReadOnlyList<BaseTransformerPowerTap> m_availablePowerTaps;
        private BaseTransformerPowerTap m_globalSelectedPowerTap;

        public IReadOnlyList<BaseTransformerPowerTap> AvailablePowerTaps
        {
            get { return m_availablePowerTaps; }
            private set
            {
                if (value == m_availablePowerTaps)
                {
                    return;
                }
                m_availablePowerTaps = value;
                OnPropertyChanged("AvailablePowerTaps");
            }
        }

        public ObservableDictionary<int, BaseTransformerPowerTap> Transformers { get; private set; }

        public BaseTransformerPowerTap GlobalSelectedPowerTap
        {
            get { return m_globalSelectedPowerTap; }
            private set
            {
                if (m_globalSelectedPowerTap == value)
                {
                    return;
                }
                m_globalSelectedPowerTap = value;
                OnPropertyChanged("GlobalSelectedPowerTap");
            }
        }

        public SpeakerTransformerSettings(ISpeaker parent)
        {
            Transformers = new ObservableDictionary<int, BaseTransformerPowerTap>();
            AvailablePowerTaps = new List<BaseTransformerPowerTap>().AsReadOnly();
            Parent = parent;
        }

        private void Parent_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ParallelSize")
            {
                RegenerateSettings(false);
            }
        }

        /// <summary>
        /// The handler moves from the old parent to the new one, so ParallelSize changes on a
        /// detached speaker no longer reshape this map.
        /// </summary>
        protected override void OnParentChanged(ISpeaker oldParent, ISpeaker newParent)
        {
            base.OnParentChanged(oldParent, newParent);
            if (oldParent != null)
            {
                oldParent.PropertyChanged -= Parent_PropertyChanged;
            }
            if (newParent != null)
            {
                newParent.PropertyChanged += Parent_PropertyChanged;
            }
            RegenerateSettings(false);
        }

        public void RegenerateSettings(bool forceUpdateFromGlobal)
        {
            var parent = Parent;
            if (parent == null)
            {
                return;
            }

            // Drops units at or beyond ParallelSize; for example, shrinking from 4 to 2 removes
            // keys 2 and 3. The ToList copy allows removal while the keys are enumerated.
            foreach (var key in Transformers.Keys.Where(x => x >= parent.ParallelSize).ToList())
            {
                Transformers.Remove(key);
            }

            var global = GlobalSelectedPowerTap;
            List<BaseTransformerPowerTap> consistentTaps;
            // A unit's tap counts as consistent when it matches the global tap's kind: a
            // TransformerPowerTap with the same Voltage, or any BypassPowerTap. If the global tap
            // is null or of another type, the list is empty, so every existing entry gets
            // replaced.
            if (global is TransformerPowerTap globalAsTransf)
            {
                consistentTaps = AvailablePowerTaps
                    .WhereOfType<BaseTransformerPowerTap, TransformerPowerTap>(x => x.Voltage == globalAsTransf.Voltage)
                    .ToList();
            }
            else
            {
                consistentTaps = global is BypassPowerTap
                    ? AvailablePowerTaps.WhereOfType<BaseTransformerPowerTap, BypassPowerTap>().ToList()
                    : new List<BaseTransformerPowerTap>();
            }

            // Example with ParallelSize 3 and a global transformer tap at voltage V, where unit 0
            // holds another V tap and unit 1 holds a tap at a different voltage. Unit 0 is kept,
            // unit 1 is overwritten with the global tap, and unit 2 is added with it. When
            // forceUpdateFromGlobal is set, unit 0 is overwritten too.
            for (var i = 0; i < parent.ParallelSize; i++)
            {
                if (Transformers.ContainsKey(i))
                {
                    if (forceUpdateFromGlobal || !consistentTaps.Contains(Transformers[i]))
                    {
                        Transformers[i] = GlobalSelectedPowerTap;
                    }
                }
                else
                {
                    Transformers.Add(i, GlobalSelectedPowerTap);
                }
            }
        }

        /// <summary>
        /// Copies the incoming list, so later edits to the caller's list have no effect. An
        /// explicit globalSelected wins. Otherwise the current global tap is kept if it is still
        /// offered, with a regenerate that is not forced; if not, the first available tap is
        /// chosen, or null when the list is empty.
        /// </summary>
        public void SetAvailableTaps(IReadOnlyList<BaseTransformerPowerTap> tapses, BaseTransformerPowerTap globalSelected = null)
        {
            AvailablePowerTaps = tapses.ToList().AsReadOnly();
            if (globalSelected != null)
            {
                SetGlobalSelected(globalSelected);
                return;
            }

            if (GlobalSelectedPowerTap != null && AvailablePowerTaps.Contains(GlobalSelectedPowerTap))
            {
                RegenerateSettings(false);
            }
            else
            {
                SetGlobalSelected(AvailablePowerTaps.FirstOrDefault());
            }
        }

        /// <summary>
        /// A tap that is not in AvailablePowerTaps clears the selection to null. The regenerate is
        /// forced, so every unit is overwritten with the new global value, even units whose own tap
        /// was consistent.
        /// </summary>
        public void SetGlobalSelected(BaseTransformerPowerTap globalSelected)
        {
            if (globalSelected == null || !AvailablePowerTaps.Contains(globalSelected))
            {
                GlobalSelectedPowerTap = null;
            }
            else
            {
                GlobalSelectedPowerTap = globalSelected;
            }
            RegenerateSettings(true);
        }

        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
        {
            return new BaseStatus
            {
                Registry =
                {
                    {"AvailablePowerTaps", AvailablePowerTaps},
                    {"GlobalSelectedPowerTap", GlobalSelectedPowerTap},
                    {"Transformers", Transformers},
                }
            };
        }

        /// <summary>
        /// Values are assigned directly and RegenerateSettings is not called, so the restored
        /// Transformers entries are not checked against ParallelSize or the global tap.
        /// </summary>
        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            status.RestoreProperty<IReadOnlyList<BaseTransformerPowerTap>>("AvailablePowerTaps", value => AvailablePowerTaps = value);
            status.RestoreProperty<BaseTransformerPowerTap>("GlobalSelectedPowerTap", value => GlobalSelectedPowerTap = value);
            status.RestoreProperty<IDictionary<int, BaseTransformerPowerTap>>("Transformers", value =>
            {
                Transformers.Clear();
                Transformers.AddRange(value);
            });
        }
    }
}
