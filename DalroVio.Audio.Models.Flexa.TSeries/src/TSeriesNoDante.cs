using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Network;

namespace DalroVio.Audio.Models.Flexa.TSeries
{
    /// <summary>
    /// Base class of the T-series models without Dante (T302NoDante, T604NoDante, ...): the T-series
    /// settings of <see cref="TSeriesBase"/> with no Dante sources or outputs.
    /// </summary>
    public abstract class TSeriesNoDante : FlexaBasedModel
        , ISupportAlarmDetection
        , ISupportPowerConfig
        , ILimitedAES3Sources
        , ISupportAES3
    {
        /// <summary>
        /// The suffix of the model names (e.g. "302").
        /// </summary>
        protected readonly string m_nameSuffix;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="model">The version of the model (e.g. "T302-T302").</param>
        /// <param name="snapshotModel">The suffix of the model names (e.g. "302").</param>
        protected TSeriesNoDante(string model, string snapshotModel)
            : base(model)
        {
            m_nameSuffix = snapshotModel;
            // Same firmware commands as the Dante T models: move the upload, then reboot detached.
            m_FwCommandToSend = new string[]
                {
                    @"mv ""\*{tmpFwPath}*\"" """+ DestinationPath +@"""",
                    @"/usr/bin/nohup /bin/sh -c ""/bin/sleep \*{timeout}*\ ; /sbin/shutdown -r now"" &"
                };
        }

        public override string Category => "T Series";

        public override string Description => "An T-powered device";

        public override string Name => "T" + m_nameSuffix;

        public override string ShortName => "T" + m_nameSuffix;

        public override IDeviceFamily DeviceFamily => new TSeriesModelFamily();

        public override string DestinationPath => "/opt/device/spare/upgradet.zip";

        public override string FirmwareModelIdentifier => "T";

        public override FirmwareUpdateType FirmwareUpdateType => FirmwareUpdateType.Dual;

        public override int MaximumUpdateTime => 900000;

        public override bool IsFirmwareFileEncrypt => false;

        public override int PresetPlayCommandTimeout => 80;

        #region "ISupportAES3"
        /// <summary>
        /// Two AES3 inputs on every T model.
        /// </summary>
        public int AES3AvailableSources => 2;
        #endregion

        #region "ISupportPowerConfig"
        /// <summary>
        /// No mains voltage limits are checked on this family.
        /// </summary>
        public double MainsVoltageMaxThreshold => double.MaxValue;

        public double MainsVoltageMinThreshold => double.MinValue;

        public bool SupportsMainsIPeak => true;

        public bool SupportsMainsVPeak => true;
        #endregion
    }
}
