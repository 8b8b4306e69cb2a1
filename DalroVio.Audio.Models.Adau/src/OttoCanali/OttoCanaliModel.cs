/*
 * Concrete OttoCanali model. It passes an empty version string and any default presets to
 * BaseOttoCanaliModel and reports the OttoCanali power module and device family. It looks up state
 * details in its own static register before the inherited ones. Its identification command groups
 * four LED blink commands into one aggregated command.
 */
using System.Collections.Generic;
using DalroVio.Network;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Adau.Commands;
using DalroVio.Entities;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Events;
using DalroVio.Entities.Components;
using DalroVio.Adau;

namespace DalroVio.Audio.Models.Adau.OttoCanali
{
    public class OttoCanaliModel : BaseOttoCanaliModel
    {
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        static OttoCanaliModel()
        {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
        }

        public OttoCanaliModel(params PresetEntry[] defaultPresets) : base("", defaultPresets)
        {
        }

        public override PowerModuleType PowerModule { get { return PowerModuleType.OttoCanali; } }

        public override IDeviceFamily DeviceFamily
        {
            // A new family object is created on every read of this property.
            get { return new OttocanaliModelFamily(); }
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // An entry here takes precedence; on a miss the inherited lookup decides both the
            // result and details.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        public override Command IdentificationCommand
        {
            get
            {
                // A new aggregated command is built on each read. It holds the four sub-commands
                // for indices 0 to 3 in that order, each with the flag false.
                return new AggregatedCommand(new SetCmdLedBlinkCommand(0, false),
                    new SetCmdLedBlinkCommand(1, false), new SetCmdLedBlinkCommand(2, false),
                    new SetCmdLedBlinkCommand(3, false));
            }
        }
    }
}
