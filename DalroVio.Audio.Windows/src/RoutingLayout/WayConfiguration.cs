/*
 * Models one way of a speaker: a position Index, a user-facing CustomIndex, a name, bridge flags,
 * a state and a rated-power block. Setters ignore unchanged values and raise a property-change
 * notification, and the CustomIndex and IsBridgeSlave setters also call into the parent speaker
 * when one is set. RebuildIndexes recomputes Index from the way's position in the parent tree.
 * Clone copies through the GetSettingsFrom extension, and GetStatus and SetStatus move the
 * settings to and from a BaseStatus registry keyed by property name.
 */
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Extensions;
using System;
using System.Runtime.Serialization;

namespace DalroVio.Audio.Windows.RoutingLayout
{
    [Serializable]
    public class WayConfiguration : ChildBase<SpeakerConfiguration>, IStatusAware
    {
        private bool m_isBridged = false;
        private bool m_isBridgeSlave = false;
        private string m_name;
        private int m_customIndex = 0; //default custom setup
        private WayState m_state;

        public int Index { get; private set; }

        public int CustomIndex
        {
            get => m_customIndex;
            set
            {
                if (m_customIndex == value)
                    return;

                // The new value is stored before the parent is told, and the parent receives both
                // the old and new values; with no parent, only the field changes and the
                // notification fires.
                var previousValue = m_customIndex;
                m_customIndex = value;

                var parent = Parent;
                if (parent != null)
                    parent.SwitchWayCustomIndexes(this, previousValue, value);

                OnPropertyChanged(nameof(CustomIndex));
            }
        }

        /// <summary>
        /// Index is zero-based, so index 0 is shown to users as 1.
        /// </summary>
        public int IndexForUser => Index + 1;

        public BaseStatus Status { get; set; } = null;

        public string Name
        {
            get => m_name;
            set
            {
                if (m_name == value)
                    return;

                m_name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public bool IsBridged
        {
            get => m_isBridged;
            set
            {
                if (m_isBridged == value)
                    return;

                m_isBridged = value;
                OnPropertyChanged(nameof(IsBridged));
            }
        }

        public bool IsBridgeSlave
        {
            get => m_isBridgeSlave;
            set
            {
                if (m_isBridgeSlave == value)
                    return;

                m_isBridgeSlave = value;

                SpeakerConfiguration parent = Parent;
                if (parent != null)
                {
                    // Runs after the new flag is stored; this side effect is why SetStatus
                    // restores IsBridgeSlave before CustomIndex.
                    parent.ResetWaysCustomIndexes();
                }

                OnPropertyChanged(nameof(IsBridgeSlave));
            }
        }

        public WayState State
        {
            get => m_state;
            set
            {
                if (m_state == value)
                    return;

                m_state = value;
                // The overridable hook runs before the property-change notification; the base
                // implementation does nothing.
                OnStateChanged();

                OnPropertyChanged(nameof(State));
            }
        }

        public RatedPowerConfiguration RatedPower
        {
            get;
            private set;
        }

        public WayConfiguration(int index) : base()
        {
            Index = index;

            // RatedPower must exist before ResetInfosToDefault, which resets it as well as setting
            // Name to a dash.
            RatedPower = new RatedPowerConfiguration(this);
            ResetInfosToDefault();
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext c)
        {
            // Re-attaches the rated-power block to this instance once deserialization has
            // finished.
            RatedPower.Parent = this;
        }

        protected virtual void OnStateChanged() { }

        public virtual WayConfiguration Clone()
        {
            // The clone keeps the same Index, but the copy skips Name, so the clone keeps the dash
            // set by the constructor; Status is not copied either and stays null.
            WayConfiguration cloned = new WayConfiguration(Index);
            cloned.GetSettingsFrom(this, false);
            return cloned;
        }

        public void RebuildIndexes()
        {
            var parent = Parent;
            if (parent != null)
            {
                var routingConfiguration = parent.Parent;
                if (routingConfiguration != null)
                {
                  
                    // Index counts ways across all speakers in order. Example: with speakers
                    // holding 2 and 3 ways, the second way of the second speaker gets 3, because
                    // the first speaker's ways take 0 and 1 and then the second speaker's take 2
                    // and 3.
                    var index = 0;

                    foreach (var speaker in routingConfiguration.Speakers)
                    {
                        foreach (var way in speaker.Ways)
                        {
                            if (way == this)
                            {
                                Index = index;
                                return;
                            }

                            index++;
                        }
                    }

                     

                    // Reached only when the way is not found in any speaker of the routing
                    // configuration.
                    Index = -1;
                }
                else
                {
                    // Without a routing configuration, the position within the speaker's own Ways
                    // list is used.
                    Index = Parent.Ways.IndexOf(this);
                }
            }
            else
            {
                // A way with no parent speaker is placed at 0.
                Index = 0;
            }
        }

        public void ResetInfosToDefault()
        {
            Name = "-";
            RatedPower.ResetInfosToDefault();
        }

        #region IStatusAware implementation
        public BaseStatus GetStatus(StatusOperation operation = default(StatusOperation))
        {
            // State is stored as its int value and RatedPower as a nested status built with the
            // same operation; Index is not included, so a restore does not carry it over.
            BaseStatus w = new BaseStatus()
            {
                Registry = {
                    { "Name", Name },
                    { "CustomIndex", CustomIndex },
                    { "Status", Status },
                    { "IsBridged", IsBridged },
                    { "IsBridgeSlave", IsBridgeSlave },
                    { "State", (int) State },
                    { "RatedPower", RatedPower.GetStatus(operation) },
                }
            };

            return w;
        }

        /// <summary>
        /// Properties are restored in this order, so IsBridgeSlave runs before CustomIndex and its
        /// reset through the parent does not undo the restored CustomIndex.
        /// </summary>
        public void SetStatus(BaseStatus status, StatusOperation operation = default(StatusOperation))
        {
            status.RestoreProperty<string>("Name", (v) => Name = v);
            status.RestoreProperty<bool>("IsBridgeSlave", (v) => IsBridgeSlave = v);
            status.RestoreProperty<int>("CustomIndex", (v) => CustomIndex = v);
            status.RestoreProperty<BaseStatus>("Status", (v) => Status = v);
            status.RestoreProperty<bool>("IsBridged", (v) => IsBridged = v);
            // Going through the setter means OnStateChanged and the notification fire only when
            // the restored state differs.
            status.RestoreProperty<int>("State", (v) => State = (WayState) v);
            // RatedPower is restored into the existing instance because its setter is private.
            status.RestoreProperty<BaseStatus>("RatedPower", (v) => RatedPower.SetStatus(v, operation));
        }
        #endregion
    }
}
