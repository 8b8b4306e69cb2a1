/*
 * Defines the abstract base for the four-channel "QH" models of the M series. The constructor
 * passes "QH" as the family suffix, and BaseMModel appends it to Name and UniqueId. Entities are
 * created as DoubleModuleAdauRackAmplifier, and GetCreateEntityType reports that same type.
 * Polling extends the base set with status and meter requests. State-detail lookups check this
 * class's register first, then walk up through BaseMModel's chain.
 */
using DalroVio.Adau;
using DalroVio.Audio.Common.Adau.Commands;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Amplifiers;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Events;
using DalroVio.Network;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Adau.MSeries
{
    /// <summary>
    /// Base for the four-channel QH variants, created as a double-module rack amplifier.
    /// </summary>
    public abstract class BaseMQHModel : BaseMModel
    {
        /// <summary>
        /// Family returned by DeviceFamily; it differs from the DH family by reporting HasHighDsp
        /// as true.
        /// </summary>
        public class MQHModelFamily : MHModelFamily
        {
            public MQHModelFamily() : base("{8A6DB37B-D430-47F6-9370-AB46C655E798}")
            {
                this.Description = "MQH Series";
            }

            public override bool HasHighDsp
            {
                get { return true; }
            }
        }

        /// <summary>
        /// Private to this class and never filled here, so every lookup falls through to the base
        /// registers.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        static BaseMQHModel()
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
        /// Only the "QH" suffix is added; the version and presets pass through unchanged.
        /// </summary>
        protected BaseMQHModel(string version, params PresetEntry[] defaultPresets) : base(version, "QH", defaultPresets)
        {
        }

        /// <summary>
        /// Adds status and meter polling on top of the base polling, each only sent while the
        /// command can be invoked.
        /// </summary>
        protected override void InitializePeriodicInvokes()
        {
            // The base entries are registered first, so these two requests are appended after
            // them.
            base.InitializePeriodicInvokes();
            // Uses the minimum status delay from the base class, so the poll rate is set there.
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

        protected override IEntity InternalCreateEntity(Guid? id)
        {
            // The created type must match the one returned by GetCreateEntityType.
            return new DoubleModuleAdauRackAmplifier(this, id);
        }

        public override Type GetCreateEntityType()
        {
            return typeof(DoubleModuleAdauRackAmplifier);
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Checks this register, then BaseMModel's register, then the registers above it,
            // stopping at the first hit.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        public override Command IdentificationCommand
        {
            get
            {
                // Identification blinks slots 0 and 1, one for each module.
                return new AggregatedCommand(new SetCmdLedBlinkCommand(0, false),
                    new SetCmdLedBlinkCommand(1, false));
            }
        }

        /// <summary>
        /// A new family instance is built on each read.
        /// </summary>
        public override IDeviceFamily DeviceFamily
        {
            get { return new MQHModelFamily(); }
        }

        public override IEnumerable<EventDefinition> GetEventDefinitions()
        {
            // Event definitions built from the arguments 2 and 2, which differ from the
            // two-channel models.
            foreach (EventDefinition d in AdauModelsEventsPlugin.GetEventDefinitions(2, 2))
            {
                yield return d;
            }
        }
    }
}
