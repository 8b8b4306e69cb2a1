/*
 * Configures pilot-tone monitoring for a lockable block: an Enable switch, low and high
 * thresholds, and remote readings for the measured value, an out-of-bound flag and a validity
 * flag. The measurement type picks the state details: Impedance uses the ohm thresholds, and any
 * other type uses the plain ones. Enabling resends both current thresholds before the enable
 * command. Details for Enable, IsOutOfBound and IsNotValid come from a static registry; other ids
 * go to the base lookup.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using System;
using System.Collections.Generic;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common
{
    public class SimplePilotToneBlock : LockableBlockBase, ISupportEnable
    {
        public const double DEFAULT_THR_MIN = 0.1;
        public const double DEFAULT_THR_MAX = 40.0;
        public const double DEFAULT_THR_OHM_MIN = 1;
        public const double DEFAULT_THR_OHM_MAX = 500;

        public enum StateDetails
        {
            Frequency,
            LowThr,
            HighThr,
            LowThrOhm,
            HighThrOhm,
            IsOutOfBound,
            Amplitude,
            Impedance,
            GpoEnable,
            IsNotValid
        }

        #region Registry of state details

        /// <summary>
        /// Enable defaults to false and IsNotValid to true, so a new block reads as disabled with
        /// an invalid measurement until the device reports otherwise.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>()
        {
            {Components.StateDetailsEnum.Enable,        new BooleanStateDetails(false) },
            {StateDetails.IsOutOfBound,                 new BooleanStateDetails(false) },
            {StateDetails.IsNotValid,                   new BooleanStateDetails(true) }
        };

        #endregion Registry of state details

        #region C'tors

        /// <summary>
        /// Defaults to amplitude measurement, which selects the plain LowThr and HighThr details.
        /// </summary>
        public SimplePilotToneBlock(string blockId, IComponentContainer parent) : this(blockId, null, parent, StateDetails.Amplitude)
        {
        }

        public SimplePilotToneBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, StateDetails measType) : base(blockId, components, parent)
        {
            // The Enable delegate reads LowThr and HighThr only when it runs, not when it is
            // created, so they can be assigned below.
            Enable = GetEnableComponent();
            AddComponent(Enable);

            MeasurementType = measType;

            var lowThrStateDetails = StateDetails.LowThr;
            var highThrStateDetails = StateDetails.HighThr;
            // Example: measType Impedance selects LowThrOhm and HighThrOhm; Amplitude or any other
            // value keeps LowThr and HighThr.
            if (MeasurementType == StateDetails.Impedance)
            {
                lowThrStateDetails = StateDetails.LowThrOhm;
                highThrStateDetails = StateDetails.HighThrOhm;
            }

            LowThr = new Threshold(this, this.GetStateDetails<double>(lowThrStateDetails), x =>
            {
                // Threshold commands target ".LowTh" and ".HighTh", not the property names.
                InvokeCommand(new SetThreshold(x, this.GetBlockPath() + ".LowTh"));
            }, IsNotInitializing, "LowTh");

            AddComponent(LowThr);

            HighThr = new Threshold(this, this.GetStateDetails<double>(highThrStateDetails), x =>
            {
                InvokeCommand(new SetThreshold(x, this.GetBlockPath() + ".HighTh"));
            }, IsNotInitializing, "HighTh");

            AddComponent(HighThr);

            // The reading uses MeasurementType itself as the id, so with Impedance it is backed by
            // the Impedance details despite the Amplitude name.
            Amplitude = new RemoteComponent<double>(this, this.GetStateDetails<double>(MeasurementType));
            IsOutOfBound = new RemoteComponent<bool>(this, this.GetStateDetails<bool>(StateDetails.IsOutOfBound));
            IsNotValid = new RemoteComponent<bool>(this, this.GetStateDetails<bool>(StateDetails.IsNotValid));
        }

        #endregion

        /// <summary>
        /// Overridable so a subclass can supply its own Enable. The default delegate, when given
        /// true, first reissues both thresholds with their current editable values. It then sends
        /// SetEnable with the new value and Enable's current EditableState.
        /// </summary>
        protected virtual Enable GetEnableComponent()
        {
            return new Enable(
                this,
                this.GetStateDetails<bool>(Components.StateDetailsEnum.Enable),
                (value) =>
                {
                    if(value)
                    {
                        LowThr.InvokeCommand.Invoke(LowThr.EditableState);
                        HighThr.InvokeCommand.Invoke(HighThr.EditableState);
                    }

                    InvokeCommand(new SetEnable(value, this.GetBlockPath() + ".Enable", Enable.EditableState));
                },
                IsNotInitializing,
                "Enable"
                );
        }

        #region Public Member Functions

        public Enable Enable { get; private set; }
        public Threshold LowThr { get; private set; }
        public Threshold HighThr { get; private set; }
        public RemoteComponent<double> Amplitude { get; private set; }
        public RemoteComponent<bool> IsOutOfBound { get; private set; }
        public RemoteComponent<bool> IsNotValid { get; private set; }
        public StateDetails MeasurementType { get; private set; }

        #endregion

        protected override string GetContainerDescription()
        {
            // Fixed label returned as this block's container description.
            return "Pilot tone settings";
        }

        /// <summary>
        /// Registry entries take precedence over the base lookup; a registered id requested with a
        /// mismatched T yields null through the as cast.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> result;

            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                result = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                result = base.GetStateDetailsInternal<T>(objectId);
            }

            return result;
        }
    }
}
