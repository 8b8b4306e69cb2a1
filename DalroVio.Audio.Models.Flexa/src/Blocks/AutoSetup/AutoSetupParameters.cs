/*
 * Exposes the auto-setup flag, voltage mode and sensitivity as components. Each one sends a
 * set-command to a path made from the block path plus a fixed suffix, and each receives
 * IsNotInitializing. Sensitivity also carries a decode/encode pair, so values go through a
 * conversion on their way in and out. SetStatus rewrites an incoming mode75 voltage to mode70
 * before the base class applies the status, so the voltage component never receives mode75 from a
 * status. State details are resolved through the register override, with a fallback to the base
 * class.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using DalroVio.Mathematics;

namespace DalroVio.Audio.Models.Flexa.Blocks.AutoSetup
{
    public class AutoSetupParameters : Common.BlockBase
    {
        #region Enums
        public enum StateDetailsEnum
        {
            AutoSetupParameterFlag,
            AutoSetupParameterVoltage,
            Sensitivity
        }
        #endregion

        #region Fields
        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;
        #endregion

        #region Properties
        public RemoteableComponent.WithCommand<AutoSetupParameterFlag> Flag
        {
            get;
            private set;
        }

        public RemoteableComponent.WithCommand<Common.Enums.AutoSetupMode> Voltage
        {
            get; 
            private set;
        }

        public DoubleComponent Sensitivity
        {
            get; 
            private set;
        }
        #endregion

        #region Constructor
        public AutoSetupParameters(string blockId, IComponentContainer parent)
            : base(blockId, parent)
        {
            // GetBlockPath() is called inside the lambda, so the command path reflects the block
            // path at the moment a value is sent, not at construction.
            Flag = new RemoteableComponent.WithCommand<AutoSetupParameterFlag>(this, GetStateDetails<AutoSetupParameterFlag>(StateDetailsEnum.AutoSetupParameterFlag), value => InvokeCommand(new SetEnumValue(value, GetBlockPath() + ".flag")), IsNotInitializing, "flag");
            AddComponent(Flag);

            Voltage = new RemoteableComponent.WithCommand<Common.Enums.AutoSetupMode>(this, GetStateDetails<Common.Enums.AutoSetupMode>(StateDetailsEnum.AutoSetupParameterVoltage), value => InvokeCommand(new SetEnumValue(value, GetBlockPath() + ".voltage")), IsNotInitializing, "voltage");
            AddComponent(Voltage);

            // DecodeValue and EncodeValue are set as a pair. Changing one without the matching
            // inverse would make values drift on each round trip.
            Sensitivity = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.Sensitivity), value => InvokeCommand(new SetDoubleValue(value, GetBlockPath() + ".sensitivity")), IsNotInitializing, "sensitivity")
            {
                DecodeValue = ConversionHelper.DbuVToLinear,
                EncodeValue = ConversionHelper.LinearVToDbu
            };
            AddComponent(Sensitivity);
        }
        #endregion

        #region Public Methods
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            // The boxed registry value is compared as an int, so it matches whether the status
            // stored the enum itself or its integer value. Example: a registry "voltage" entry
            // holding mode75 becomes mode70. Any other value, or a missing key, is passed on
            // unchanged.
            if (status.Registry.TryGetValue("voltage", out var modeVoltage) && (int)modeVoltage == (int)Common.Enums.AutoSetupMode.mode75)
                status.Registry["voltage"] = Common.Enums.AutoSetupMode.mode70;
            
            base.SetStatus(status, operation);
        }
        #endregion

        #region Overriden Mehtods
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> stateDetails;

            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                // The 'as' cast returns null when the registered details are not for the requested
                // T.
                stateDetails = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                stateDetails = base.GetStateDetailsInternal<T>(objectId);
            }

            return stateDetails;
        }
        #endregion
    }
}
