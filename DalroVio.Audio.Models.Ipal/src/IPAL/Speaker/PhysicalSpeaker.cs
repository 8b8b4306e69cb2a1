/*
 * Speaker parameter models for the physical and virtual speaker. Each setter override converts the
 * value to float and sends the matching command type, so the two classes differ only in which
 * command family they use. PhysicalSpeaker also adds a TotalInductance component, created after
 * the base components in InitializeComponents, and fills it from a PhysicalSpeakerModelParams
 * snapshot after the base update has run. Its state details come from a static register that is
 * checked before the base class's.
 */
using IPALCommon.ProtocolData;
using IPALProtocol.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Ipal.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
using static DalroVio.Audio.Models.Ipal.IPAL.Speaker.PhysicalSpeaker.StateDetailsEnum;

namespace DalroVio.Audio.Models.Ipal.IPAL.Speaker
{
    /// <summary>
    /// Extends the base speaker with total inductance and overrides the Re and RoMedium details.
    /// </summary>
    public class PhysicalSpeaker : BaseSpeaker, IHandleUpdateOperation<PhysicalSpeakerModelParams>
    {
        #region Private fields

        public enum StateDetailsEnum
        {
            TotalInductance
        }

        /// <summary>
        /// Entries here shadow the base details for the same key; TotalInductance exists only in
        /// this register.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister
            = new Dictionary<Enum, IStateDetails>
            {
                //Elettrica
                { StateDetailsEnum.TotalInductance, new NumericalChangeableStateDetails(5900, 0, 50000, 1, 10, UnitMeasure.MicroHenry) },

                { BaseSpeaker.StateDetailsEnum.Re, new NumericalChangeableStateDetails(0.740, 0.05, 10, 0.0001, 1, UnitMeasure.Ohm) },
                { BaseSpeaker.StateDetailsEnum.RoMedium, new NumericalChangeableStateDetails(1.18, 0.5, 20, 0.01, 1, UnitMeasure.None) },
            };

        #endregion

        #region Public properties

        #region Electrical

        //elettrica
        public DoubleComponent TotalInductance { get; private set; }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// The block id is fixed, so each PhysicalSpeaker instance registers under the same id
        /// within its parent.
        /// </summary>
        public PhysicalSpeaker(IComponentContainer parent) : base("PhysicalSpeaker", parent) { }

        #endregion

        #region Component container

        /// <summary>
        /// Base components are created first. The TotalInductance component sends
        /// SetPhysicalSpeakerTotalInductanceCommand on edit and passes IsNotInitializing as its
        /// condition, and its details are resolved through GetStateDetailsInternal below.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            //elettrica
            TotalInductance = new DoubleComponent(this, this.GetStateDetails<double>(StateDetailsEnum.TotalInductance),
                (value) => InvokeCommand(new SetPhysicalSpeakerTotalInductanceCommand((float)value)),
                () => IsNotInitializing(),
                nameof(TotalInductance));
        }

        #endregion

        #region Parametric model update

        /// <summary>
        /// Every setter narrows double to float, so values keep only about seven significant
        /// digits; for example, 0.740 becomes the nearest float.
        /// </summary>
        public override void ElectricalCMESInvokeCommand(double value)
        {
            InvokeCommand(new SetPhysicalSpeakerElCMESCommand((float)value));
        }

        public override void ElectricalLCESInvokeCommand(double value)
        {
            InvokeCommand(new SetPhysicalSpeakerElLCESCommand((float)value));
        }

        public override void ElectricalReInvokeCommand(double value)
        {
            InvokeCommand(new SetPhysicalSpeakerElReCommand((float)value));
        }

        public override void ElectroMechanicalBLInvokeCommand(double value)
        {
            InvokeCommand(new SetPhysicalSpeakerEmBLCommand((float)value));
        }

        public override void ElectroMechanicalCMSInvokeCommand(double value)
        {
            InvokeCommand(new SetPhysicalSpeakerEmCMSCommand((float)value));
        }

        public override void ElectroMechanicalMMSInvokeCommand(double value)
        {
            InvokeCommand(new SetPhysicalSpeakerEmMMSCommand((float)value));
        }

        public override void ElectroMechanicalRMSInvokeCommand(double value)
        {
            InvokeCommand(new SetPhysicalSpeakerEmRMSCommand((float)value));
        }

        public override void ReInvokeCommand(double value)
        {
            InvokeCommand(new SetPhysicalSpeakerReCommand((float)value));
        }

        public override void RefEffInvokeCommand(double value)
        {
            InvokeCommand(new SetPhysicalSpeakerRefEffCommand((float)value));
        }

        public override void RoMediumInvokeCommand(double value)
        {
            InvokeCommand(new SetPhysicalSpeakerRoMediumCommand((float)value));
        }

        public override void SdInvokeCommand(double value)
        {
            InvokeCommand(new SetPhysicalSpeakerSdCommand((float)value));
        }

        public override void SoundSpeedInvokeCommand(double value)
        {
            InvokeCommand(new SetPhysicalSpeakerSoundSpeedCommand((float)value));
        }

        public override void SPLInvokeCommand(double value)
        {
            InvokeCommand(new SetPhysicalSpeakerSPLCommand((float)value));
        }

        /// <summary>
        /// The base parameters are updated before TotalInductance, and the method reports true for
        /// every snapshot.
        /// </summary>
        public bool HandleUpdateOperation(PhysicalSpeakerModelParams data)
        {
            base.HandleUpdateOperation(data);
            //elettrica
            this.TotalInductance.UpdateRemoteState(data.TotalInductance);
            return true;
        }

        #endregion

        #region Get Information

        /// <summary>
        /// Uses the same two-step lookup as the limiters: this register first, then the base. A
        /// type mismatch yields null from the as cast.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                return m_stateDetailsRegister[objectId] as IStateDetails<T>;
            }
            return base.GetStateDetailsInternal<T>(objectId);
        }

        #endregion
    }

    /// <summary>
    /// Has no register or extra components, so all its state details come from BaseSpeaker; only
    /// the command types differ from PhysicalSpeaker.
    /// </summary>
    public class VirtualSpeaker : BaseSpeaker
    {
        public VirtualSpeaker(IComponentContainer parent) : base("VirtualSpeaker", parent) { }

        #region Parametric model update

        /// <summary>
        /// The same float narrowing as the physical speaker setters applies to each virtual speaker
        /// command.
        /// </summary>
        public override void ElectricalCMESInvokeCommand(double value)
        {
            InvokeCommand(new SetVirtualSpeakerElCMESCommand((float)value));
        }

        public override void ElectricalLCESInvokeCommand(double value)
        {
            InvokeCommand(new SetVirtualSpeakerElLCESCommand((float)value));
        }

        public override void ElectricalReInvokeCommand(double value)
        {
            InvokeCommand(new SetVirtualSpeakerElReCommand((float)value));
        }

        public override void ElectroMechanicalBLInvokeCommand(double value)
        {
            InvokeCommand(new SetVirtualSpeakerEmBLCommand((float)value));
        }

        public override void ElectroMechanicalCMSInvokeCommand(double value)
        {
            InvokeCommand(new SetVirtualSpeakerEmCMSCommand((float)value));
        }

        public override void ElectroMechanicalMMSInvokeCommand(double value)
        {
            InvokeCommand(new SetVirtualSpeakerEmMMSCommand((float)value));
        }

        public override void ElectroMechanicalRMSInvokeCommand(double value)
        {
            InvokeCommand(new SetVirtualSpeakerEmRMSCommand((float)value));
        }

        public override void ReInvokeCommand(double value)
        {
            InvokeCommand(new SetVirtualSpeakerReCommand((float)value));
        }

        public override void RefEffInvokeCommand(double value)
        {
            InvokeCommand(new SetVirtualSpeakerRefEffCommand((float)value));
        }

        public override void RoMediumInvokeCommand(double value)
        {
            InvokeCommand(new SetVirtualSpeakerRoMediumCommand((float)value));
        }

        public override void SdInvokeCommand(double value)
        {
            InvokeCommand(new SetVirtualSpeakerSdCommand((float)value));
        }

        public override void SoundSpeedInvokeCommand(double value)
        {
            InvokeCommand(new SetVirtualSpeakerSoundSpeedCommand((float)value));
        }

        public override void SPLInvokeCommand(double value)
        {
            InvokeCommand(new SetVirtualSpeakerSPLCommand((float)value));
        }

        #endregion
    }
}
