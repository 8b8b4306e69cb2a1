using DalroVio.Entities;
using DalroVio.FirmwareUpdate.Handlers;
using DalroVio.Network;

namespace DalroVio.Audio.Models.Flexa.Nova
{
    /// <summary>
    /// Base of the Nova models (4XL and 8L series, Dante and AES67): names built from the version, and the
    /// firmware update over the device's HTTP routes (<see cref="NovaHttpFirmwareUpdateHandler"/>).
    /// </summary>
    public abstract class NovaBasedModel : FlexaBasedModel
    {
        public override string Name => "Nova " + m_Version;

        public override string ShortName => m_Version;

        public override string Category => "Nova Series";

        public override string Description => "A Nova device";

        /// <summary>
        /// One receive flow for each network audio source the model has.
        /// </summary>
        public virtual int ReceiveFlows => (this as ISupportDanteSource)?.NumberOfDanteSources ?? 0;

        public virtual bool SupportsAes67Enable => true;

        public override FirmwareUpdateType FirmwareUpdateType => FirmwareUpdateType.OnlyHttp;

        public override bool IsFirmwareFileEncrypt => false;

        public override IFirmwareUpdateHandler CreateUpdateHandler(RemoteEntity entity)
        {
            return new NovaHttpFirmwareUpdateHandler(entity);
        }

        protected NovaBasedModel(string version)
            : base(version)
        {
        }
    }
}
