/*
 * Defines a pre-output processing group and a processing line that pushes its delay, gain,
 * polarity and mute blocks back to neutral settings each time status is set or initialization
 * succeeds. The line serves numeric state ranges for gain, power, bridged and external-gain states
 * from a static table and hands any other state request to its base class. The Speaker property
 * maps the line's GlobalIndex onto the root Flexa's speaker list.
 */
using System;
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Globalization;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Comprises a pre output processing line.
    /// </summary>

    public class PreOutputProcess : GenericProcessingLinesGroupBlock
    {
        public PreOutputProcess(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        { }
    }

    public class PreOutputProcessingLine : SignalProcessingLine, IProvideContextTag
    {
        enum StateDetails
        {
            ExternalGain,
        }

        #region StateDetails register
        /// <summary>
        /// Shared by every instance and filled once in the static constructor. It is keyed by Enum
        /// so that values from BaseSignalInput, BaseSignalOutput and the local StateDetails enum
        /// can sit in one table.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;

        static PreOutputProcessingLine()
        {
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>()
            {
                {
                    BaseSignalInput.StateDetailsEnum.GainDb,
                    new NumericalChangeableStateDetails(-60, -60, 18.0, 0.01, 5, UnitMeasure.DecibelUnspecified)
                },
                {
                    BaseSignalOutput.StateDetailsEnum.Gain,
                    new NumericalChangeableStateDetails(-60, -60, 18.0, 0.01, 5, UnitMeasure.DecibelUnspecified)
                },
                {
                    BaseSignalOutput.StateDetailsEnum.GoalGain,
                    new NumericalChangeableStateDetails(-60, -60, 18.0, 0.01, 5, UnitMeasure.DecibelUnspecified)
                },
                {
                    BaseSignalOutput.StateDetailsEnum.Power,
                    new NumericalStateDetails(0, 0, 100, 2, UnitMeasure.Ampere)
                },
                {
                    BaseSignalOutput.StateDetailsEnum.Bridged,
                    new NumericalStateDetails(0, 0, 100, 2, UnitMeasure.Ampere)
                },
                {
                    StateDetails.ExternalGain,
                    new NumericalStateDetails(0, -60, 0, 2, UnitMeasure.Decibel)
                },
            };
        }

        /// <summary>
        /// Table entries take priority over the base lookup. A table entry that does not implement
        /// IStateDetails&lt;T&gt; for the requested T comes back as null from the `as` cast; it
        /// does not fall through to the base class.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> aggregatedDetail = null;
            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                aggregatedDetail = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                aggregatedDetail = base.GetStateDetailsInternal<T>(objectId);
            }
            return aggregatedDetail;
        }
        #endregion

        public GainProcessingBlock Gain { get; set; }
        public MuteProcessingBlock Mute { get; set; }
        /// <summary>
        /// Built in the constructor from the ExternalGain entry of the static table, with its path
        /// formed as the block path plus ".ExternalGain".
        /// </summary>
        public RemoteComponent<double> ExternalGain { get; private set; }
        public FlexaPreOutputDelayProcessingBlock Delay { get; set; }
        public PolarityProcessingBlock Polarity { get; set; }

        public string ContextTag { get; }

        public Speaker Speaker
        {
            get
            {
                var flexa = RootEntity as Flexa;
                // Yields null when the root is not a Flexa, when Speakers is null, or when the
                // index is out of range. With three speakers, GlobalIndex 3 gives null and
                // GlobalIndex 2 gives the last speaker.
                return flexa?.Speakers?.Count > GlobalIndex ? flexa.Speakers[GlobalIndex] : null;
            }
        }

        public PreOutputProcessingLine(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent, 1, 1)
        {
            ContextTag = "PreOutput Channel";
            // The static constructor has already run by this point, so the ExternalGain details
            // can be found.
            ExternalGain = new RemoteComponent<double>(this, GetStateDetails<double>(StateDetails.ExternalGain), GetBlockPath() + ".ExternalGain");
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.DeviceRegister)
        {
            base.SetStatus(status, operation);
            // Runs after the base update so that the RemoteState values it checks reflect the new
            // status.
            ensureEqActivation();
        }

        /// <summary>
        /// Writes EditableState only where the remote value differs from the target. The targets
        /// are delay enabled, zero delay, zero gain, normal polarity and unmuted. Delay, Gain,
        /// Polarity and Mute are assigned through their setters, so they must be set before this
        /// runs, or it throws a NullReferenceException.
        /// </summary>
        private void ensureEqActivation()
        {
            if (!Delay.Enable.RemoteState)
            {
                Delay.Enable.EditableState = true;
            }

            if (Delay.Delay.RemoteState != 0)
            {
                Delay.Delay.EditableState = 0;
            }
            if (Gain.Gain.RemoteState != 0)
            {
                Gain.Gain.EditableState = 0;
            }
            if (Polarity.Polarity.RemoteState == true)
            {
                Polarity.Polarity.EditableState = false;
            }
            if (Mute.Mute.RemoteState == true)
            {
                Mute.Mute.EditableState = false;
            }
        }

        public override void OnInitializationSucceeded(InitializationSucceededEventArgs args)
        {
            base.OnInitializationSucceeded(args);
            // Applies the same neutral settings once initialization has finished.
            ensureEqActivation();
        }
    }
}
