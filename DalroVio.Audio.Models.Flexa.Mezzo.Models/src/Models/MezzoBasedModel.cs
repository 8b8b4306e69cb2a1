using System;
using DalroVio.Audio.Common.Commands;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.FirmwareUpdate.Handlers;

namespace DalroVio.Audio.Models.Flexa.Mezzo.Models
{
    /// <summary>
    /// Base of every MEZZO model (analog, Dante and AES67 variants): names built from the model number, the
    /// MEZZO family, and the command-based firmware update the family's devices take.
    /// </summary>
    public abstract class MezzoBasedModel : FlexaBasedModel
    {
        /// <summary>
        /// The model number shown to the user ("322", "604"...), without the variant suffix of the version.
        /// </summary>
        private readonly string m_userVersion;

        /// <summary>
        /// Reads the checksums of the configuration areas the checksum block (<see cref="Blocks.CrcBlock"/>) follows,
        /// under the names that block gives them.
        /// </summary>
        public static ReadCrcCommand ReadCrcsCommand { get; } = new ReadCrcCommand(
            "flexa.name", "crc.flexa.locking", "crc.flexa.lineoutconfig", "crc.flexa.networkconfig",
            "crc.flexa.amplifierinputref", "crc.flexa.sources", "crc.flexa.matrix", "crc.flexa.usercommon",
            "crc.flexa.usereq", "crc.flexa.speakerlayout", "crc.flexa.waycommon", "crc.flexa.wayeq",
            "crc.flexa.waylimiters", "crc.flexa.waydamping", "crc.flexa.waydiagnostic", "crc.flexa.wayautosetupapply",
            "crc.flexa.danterouting", "crc.flexa.autosetupparams.way.0", "crc.flexa.autosetupparams.way.1",
            "crc.flexa.autosetupparams.way.2", "crc.flexa.autosetupparams.way.3", "crc.flexa.zones.common",
            "crc.flexa.zones.eq", "crc.flexa.gpiconfig");

        public override string Category => "Mezzo Series";

        public override string Description => "A Mezzo series model";

        public override IDeviceFamily DeviceFamily => new MezzoModelFamily();

        public override string Name => "Mezzo " + m_userVersion;

        public override string ShortName => "MEZZO" + m_userVersion;

        /// <summary>
        /// The devices take their firmware through the update command (see <see cref="MezzoFirmwareUpdateHandler"/>).
        /// </summary>
        public override FirmwareUpdateType FirmwareUpdateType => FirmwareUpdateType.Generic;

        public override IFirmwareUpdateHandler CreateUpdateHandler(RemoteEntity entity)
        {
            return new MezzoFirmwareUpdateHandler(entity);
        }

        /// <param name="version">The version string the device reports (the model number and its variant suffix).</param>
        /// <param name="userVersion">The model number shown to the user.</param>
        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new MezzoAmplifier(this, id);
        }

        protected MezzoBasedModel(string version, string userVersion)
            : base(version)
        {
            m_userVersion = userVersion;
        }
    }
}
