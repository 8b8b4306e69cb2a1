/*
 * Groups a list of actions under an event id; each action has a type, string parameters and event
 * parameters, and each event parameter names a formula with its own parameter list. Every level
 * clones the level below it, so Clone on the handler yields a fully separate tree. The collections
 * have private setters and start empty in the constructors, so outside code can fill them but
 * never replace them.
 */
using DalroVio.Interfaces;
using System.Collections.Generic;
using System.Linq;
using static DalroVio.Audio.Common.InstallSys.Statuses.EventHandlerStatus;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class EventHandlerStatus : ICloneable<EventHandlerStatus>
    {
        #region Public Properties

        /// <summary>
        /// Only the constructor and Clone assign this list; everyone else adds to or reads the
        /// existing one.
        /// </summary>
        public List<EventActionStatus> Actions { get; private set; }

        public string EventId { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public EventHandlerStatus()
        {
            Actions = new List<EventActionStatus>();
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// The object initializer runs after the constructor, so the empty list made there is
        /// replaced by the copied one.
        /// </summary>
        public EventHandlerStatus Clone()
        {
            return new EventHandlerStatus
            {
                EventId = EventId,
                Actions = Actions.Select(x => x.Clone()).ToList()
            };
        }

        #endregion Public Methods

        #region Explicit Interfaces Methods

        object System.ICloneable.Clone() => Clone();

        #endregion Explicit Interfaces Methods

        #region Public Classes

        public class EventActionStatus : ICloneable<EventActionStatus>
        {
            #region Public Enums

            /// <summary>
            /// Members 0 to 9 carry explicit values; each later member takes the previous value
            /// plus one, so EAT_7 is 10, EAT_13 is 11 and ZoneGainSetAbs is 12. Inserting or
            /// reordering a member shifts the value of every member after it.
            /// </summary>
            public enum ActionType
            {
                ActivateSource = 0,
                ZoneGain = 1,
                SourceGain = 2,
                ActivateScene = 3,
                Standby = 4,
                ZoneMute = 5,
                SourceMute = 6,
                ForcedStandby = 7,
                SubZoneGain = 8,
                ActivateSourceByPriority = 9,

                // The members below are sent by the physical controls (050); no source gives their numbers, so they
                // follow the last given member in the order the callers first meet them.
                EAT_7,
                EAT_13,
                ZoneGainSetAbs,
                SubZoneGainSetAbs,
                SetEcnManual,
                GpiDeviceJump,

                // Sent by DalroVio.Audio.Models.SourceEntity's priority source (number not given by the sources).
                AMPLIFIER_ZONE_LED_STATUS,

                // Handled by Armonia's system-mode manager when it compares scenes (numbers not given by the sources).
                MuteSubZone,
                /// <summary>
                /// Continuing the count, AMPLIFIER_ZONE_LED_STATUS is 16 and MuteSubZone is 17, so
                /// MuteZone is 18 and TogglemuteSource ends the list at 23.
                /// </summary>
                MuteZone,
                UnmuteZone,
                TogglemuteZone,
                SetZoneSourcePriorityAbsolute,
                UnmuteSource,
                TogglemuteSource
            }

            #endregion Public Enums

            #region Public Properties

            /// <summary>
            /// Both lists start empty in the constructor and have private setters, so they are
            /// non-null unless replaced by Clone.
            /// </summary>
            public List<EventParamStatus> EventParams { get; private set; }

            public List<string> StaticParams { get; private set; }

            public ActionType Type { get; set; }

            #endregion Public Properties

            #region Public Constructors

            public EventActionStatus()
            {
                StaticParams = new List<string>();
                EventParams = new List<EventParamStatus>();
            }

            #endregion Public Constructors

            #region Public Methods

            /// <summary>
            /// True only for ActivateScene and ForcedStandby; every other type, including all the
            /// implicitly numbered ones, gives false.
            /// </summary>
            public bool IsForAllDevices() => Type is ActionType.ActivateScene or ActionType.ForcedStandby;

            /// <summary>
            /// StaticParams holds strings, which are immutable, so copying the list is enough;
            /// event parameters are cloned one by one.
            /// </summary>
            public EventActionStatus Clone()
            {
                return new EventActionStatus
                {
                    Type = Type,
                    StaticParams = new List<string>(StaticParams),
                    EventParams = EventParams.Select(x => x.Clone()).ToList()
                };
            }
            #endregion Public Methods

            #region Explicit Interfaces Methods

            object System.ICloneable.Clone() => Clone();

            #endregion Explicit Interfaces Methods
        }

        /// <summary>
        /// A different type from EventTriggerStatus.EventParamStatus despite the shared name; this
        /// one carries a single uint parameter plus a formula handler.
        /// </summary>
        public class EventParamStatus : ICloneable<EventParamStatus>
        {
            #region Public Enums

            /// <summary>
            /// Limit and None get 2 and 3 from implicit numbering after RescaleGain = 1.
            /// </summary>
            public enum FormulaHandlerType
            {
                PassThrough = 0,
                RescaleGain = 1,

                // Sent by the level control (050); no source gives their numbers.
                Limit,
                None
            }

            #endregion Public Enums

            #region Public Properties

            public FormulaHandlerType Formula { get; set; }

            /// <summary>
            /// An init accessor can be assigned only in a constructor or an object initializer, and
            /// private limits that to this class, which is how Clone sets it.
            /// </summary>
            public List<EventFormulaParamStatus> FormulaParams { get; private init; }

            public uint Param { get; set; }

            #endregion Public Properties

            #region Public Constructors

            public EventParamStatus()
            {
                FormulaParams = new List<EventFormulaParamStatus>();
            }

            #endregion Public Constructors

            #region Public Methods

            /// <summary>
            /// Param and Formula are plain values; the formula parameters are cloned so the lists
            /// and their items are separate, though each item's Value object stays shared.
            /// </summary>
            public EventParamStatus Clone()
            {
                return new EventParamStatus
                {
                    Param = Param,
                    Formula = Formula,
                    FormulaParams = FormulaParams.Select(x => x.Clone()).ToList()
                };
            }

            #endregion Public Methods

            #region Explicit Interfaces Methods

            object System.ICloneable.Clone() => Clone();

            #endregion Explicit Interfaces Methods
        }

        #endregion Public Classes
    }
}
