/*
 * Defines the abstract base for the four-channel "Q" models of the M series, passing "Q" as the
 * family suffix. Its polling, channel count, identification and event arguments match the QH base.
 * Its family derives from MMModelFamily, and GetCreateEntityType reports AdauBased.
 * InternalCreateEntity is not overridden here, so entities are created by the inherited
 * implementation. State-detail lookups check this class's register before the base chain.
 */
using DalroVio.Adau;
using DalroVio.Audio.Common.Adau.Commands;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Events;
using DalroVio.Network;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Adau.MSeries
{
    /// <summary>
    /// Base for the four-channel Q variants; it polls like QH but declares a plain AdauBased entity
    /// type.
    /// </summary>
    public abstract class BaseMQModel : BaseMModel
    {
        /// <summary>
        /// Derives from MMModelFamily rather than MHModelFamily, which the DH and QH families use,
        /// and leaves HasHighDsp unchanged.
        /// </summary>
        public class MQModelFamily : MMModelFamily
        {
            public MQModelFamily() : base("{2A7D3372-CC32-4168-BB24-E63EA507DAEA}")
            {
                this.Description = "MQ Series";
            }
        }

        /// <summary>
        /// Private to this class and never filled here, so lookups fall through to the base
        /// registers.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        static BaseMQModel()
        {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
        }

        public override string Description
        {
            get
            {
                return "The evolution of DIGAM technology for a wide range of 4-channels uses";
            }
        }

        /// <summary>
        /// With the "Q" suffix, Name becomes "M" + the base name + "Q".
        /// </summary>
        protected BaseMQModel(string version, params PresetEntry[] defaultPresets) : base(version, "Q", defaultPresets)
        {
        }

        protected override void InitializePeriodicInvokes()
        {
            base.InitializePeriodicInvokes();
            // The status and meter requests are added after the base ones, using the base minimum
            // delays.
            AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetDeviceStatusCommand(1),
                (c, p) => p.CanInvokeCommand(c),
                m_minGetStatusDelay));

            AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetVUMeterCommand(1),
                (c, p) => p.CanInvokeCommand(c),
                m_minGetMetersDelay));
        }

        /// <summary>
        /// Overrides BaseMModel's default of 2.
        /// </summary>
        public override int NumberOfOutputChannels
        {
            get
            {
                return 4;
            }
        }

        /// <summary>
        /// Unlike the DH and QH bases, this reports the plain AdauBased type rather than a rack
        /// amplifier type.
        /// </summary>
        public override Type GetCreateEntityType()
        {
            return typeof(AdauBased);
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Stops at the first register that holds the descriptor.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        public override Command IdentificationCommand
        {
            get
            {
                // Blinks slots 0 and 1 together as one command.
                return new AggregatedCommand(new SetCmdLedBlinkCommand(0, false),
                    new SetCmdLedBlinkCommand(1, false));
            }
        }

        /// <summary>
        /// A new family instance is built on each read.
        /// </summary>
        public override IDeviceFamily DeviceFamily
        {
            get { return new MQModelFamily(); }
        }

        public override IEnumerable<EventDefinition> GetEventDefinitions()
        {
            // Same event arguments as the QH models.
            foreach (EventDefinition d in AdauModelsEventsPlugin.GetEventDefinitions(2, 2))
            {
                yield return d;
            }

        }
    }
}
