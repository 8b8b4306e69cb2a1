/*
 * Describes a trigger with a device id, timing settings and a list of parameters; each parameter
 * lists hardware input ids, a formula kind, a resend threshold and formula parameters. Clone
 * copies the trigger and every parameter into new lists, so the copy can be edited without
 * touching the original.
 */
using DalroVio.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class EventTriggerStatus : ICloneable<EventTriggerStatus>
    {
        #region Public Properties

        public uint Device { get; set; }

        public uint ResendTime { get; set; }

        /// <summary>
        /// Private setter with an empty list from the constructor; callers add to it rather than
        /// replace it.
        /// </summary>
        public List<EventParamStatus> Params { get; private set; }

        public string EventId { get; set; }

        public uint FilterTime { get; set; }

        public uint MinTime { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public EventTriggerStatus()
        {
            Params = new List<EventParamStatus>();
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// All scalar fields are copied directly; Params is rebuilt from clones, so both the list
        /// and its items are independent.
        /// </summary>
        public EventTriggerStatus Clone()
        {
            return new EventTriggerStatus
            {
                Device = Device,
                EventId = EventId,
                ResendTime = ResendTime,
                FilterTime = FilterTime,
                MinTime = MinTime,
                Params = Params.Select(x => x.Clone()).ToList()
            };
        }

        #endregion Public Methods

        #region Explicit Interfaces Methods

        object System.ICloneable.Clone() => Clone();

        #endregion Explicit Interfaces Methods

        #region Public Classes

        /// <summary>
        /// Shares its simple name with EventHandlerStatus.EventParamStatus; inside this class the
        /// name resolves to this nested type.
        /// </summary>
        public class EventParamStatus : ICloneable<EventParamStatus>
        {
            #region Public Enums

            /// <summary>
            /// Explicit values run from 0 to 5; LeverLabel, ScaledThreshold, HasChanged and GPIO
            /// follow as 6, 7, 8 and 9, so adding a member before them renumbers them.
            /// </summary>
            public enum FormulaType
            {
                LinearScale = 0,
                ToInt = 1,
                ToUint = 2,
                FromdbScale = 3,
                Compare = 4,
                None = 5,

                // Sent by the physical controls (050); no source gives their numbers.
                LeverLabel,
                ScaledThreshold,
                HasChanged,

                // Sent by DalroVio.Audio.Models.SourceEntity's priority source (number not given by the sources).
                GPIO
            }

            #endregion Public Enums

            #region Public Properties

            public List<uint> HwInputIds { get; private set; }

            public FormulaType Formula { get; set; }

            public float ResendThreshold { get; set; }

            public List<EventFormulaParamStatus> FormulaParams { get; private set; }

            #endregion Public Properties

            #region Public Constructors

            public EventParamStatus()
            {
                HwInputIds = new List<uint>();
                FormulaParams = new List<EventFormulaParamStatus>();
            }

            #endregion Public Constructors

            #region Public Methods

            /// <summary>
            /// HwInputIds holds uints, so a new list copy suffices; FormulaParams items are cloned
            /// one by one.
            /// </summary>
            public EventParamStatus Clone()
            {
                return new EventParamStatus
                {
                    Formula = Formula,
                    FormulaParams = FormulaParams.Select(x => x.Clone()).ToList(),
                    HwInputIds = new List<uint>(HwInputIds),
                    ResendThreshold = ResendThreshold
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
