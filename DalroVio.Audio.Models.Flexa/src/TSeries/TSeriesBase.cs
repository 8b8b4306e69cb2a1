using DalroVio.Globalization;

using DalroVio.Audio.Common.Interfaces;

using DalroVio.Entities;
using DalroVio.Entities.Components;

using DalroVio.Audio.Models;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Utils;
using DalroVio.Network;

namespace DalroVio.Audio.Models.Flexa.TSeries
{
    /// <summary>
    /// Base class inherited by all TSeries class (T152, T154, ...).
    /// </summary>
    public abstract class TSeriesBase : FlexaBasedModel, ISupportDanteRoute
        , ISupportAlarmDetection
        , ISupportPowerConfig
        ,ILimitedAES3Sources
        , ISupportAES3
        , ILimitedDanteSources
        , ISupportDanteSource
    {
        /// <summary>
        /// The name suffix.
        /// </summary>
        protected string m_nameSuffix;

        /// <summary>
        /// Gets the hardware-related category of the model.
        /// </summary>
        public override string Category
        {
            get
            {
                return "T Series";
            }
        }

        /// <summary>
        /// Gets a description of the model.
        /// </summary>
        public override string Description
        {
            get
            {
                return "An T-powered device";
            }
        }

        /// <summary>
        /// Gets the name of the model.
        /// </summary>
        public override string Name
        {
            get
            {
                // Name and ShortName both come from the suffix, so T152 is built from "T" plus
                // "152"; the two stay identical unless one of them is overridden.
                return "T" + m_nameSuffix;
            }
        }

        /// <summary>
        /// Gets the short name of the model.
        /// </summary>
        public override string ShortName
        {
            get
            {
                return "T" + m_nameSuffix;
            }
        }

        /// <summary>
        /// Gets the default destination path.
        /// </summary>
        public override string DestinationPath
        {
            // The first firmware command moves the uploaded file to this path, so any change here
            // also changes where the device finds the upgrade.
            get { return "/opt/device/spare/upgradet.zip"; }
        }

        /// <summary>
        /// Returns the number of input channel.
        /// </summary>
        public override int NumberOfInputChannels
        {
            // The base value of 4 is used by T154, T304 and T604; T152, T302 and T602 override it
            // with 2.
            get { return 4; }
        }

        /// <summary>
        /// Returns the number of output channel.
        /// </summary>
        public override int NumberOfOutputChannels
        {
            get { return 4; }
        }

        /// <summary>
        /// Gets the string that uniquely identify the firmware to update
        /// </summary>
        public override string FirmwareModelIdentifier
        {
            get { return "T"; }
        }

        /// <summary>
        /// Gets if the device will reboot when update finishes.
        /// </summary>
        public override FirmwareUpdateType FirmwareUpdateType
        {
            get { return FirmwareUpdateType.Dual; }
        }

        /// <summary>
        /// Gets the maximum time the update of this device will take, expressed
        /// in milliseconds.
        /// </summary>
        public override int MaximumUpdateTime
        {
            // 900000 ms is 15 minutes, the upper bound allowed for one update of these models.
            get { return 900000; }
        }

        /// <summary>
        /// States if the firmware file needs to be encrypted before uploading.
        /// </summary>
        public override bool IsFirmwareFileEncrypt
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the complete version of the model.
        /// </summary>
        public override string SnapshotModel
        {
            get
            {
                return m_Version;
            }
        }

        /// <summary>
        /// Gets the timeout, in ms, used for sending PlayPreset command.
        /// </summary>
        public override int PresetPlayCommandTimeout
        {
            get
            {
                // The value is in milliseconds, so 80 is 0.08 s for a PlayPreset command.
                return 80;
            }
        }
        

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="version">The version of the model.</param>
        /// <param name="nameSuffix">The suffix added at the end of the model short name.</param>
        protected TSeriesBase(string version, string nameSuffix)
            : base(version)
        {
            // The suffix must be set here because Name and ShortName read it on every access.
            m_nameSuffix = nameSuffix;
            // The commands run in order: first the uploaded file is moved to DestinationPath, then
            // a detached shell sleeps for the timeout and reboots. Because of nohup and the
            // trailing '&', the reboot is not tied to the command session, so the session can end
            // before the reboot happens.
            m_FwCommandToSend = new string[]
                {
                    @"mv ""\*{tmpFwPath}*\"" """+ DestinationPath +@"""",
                    @"/usr/bin/nohup /bin/sh -c ""/bin/sleep \*{timeout}*\ ; /sbin/shutdown -r now"" &"
                };
        }

        #region "ISupportAES3"
        /// <summary>
        /// Returns the number of supported AES3 IN.
        /// </summary>
        public int AES3AvailableSources
        {
            // Each model has two AES3 inputs, whatever its channel count.
            get { return 2; }
        }
        #endregion

        #region "ISupportDanteSource"

        /// <summary>
        /// Returns the number of supported Dante sources.
        /// </summary>
        public int DanteAvailableSources
        {
            // Each model has two Dante sources, whatever its channel count.
            get { return 2; }
        }

        /// <summary>
        /// The Dante sources the input source block builds: the two the model can use.
        /// </summary>
        public int NumberOfDanteSources => DanteAvailableSources;

        /// <summary>
        /// The Dante receive flows (one a source).
        /// </summary>
        public int ReceiveFlows => DanteAvailableSources;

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

        #region "ISupportDanteRoute"

        /// <summary>
        /// Gets the number of Dante-OUT.
        /// </summary>
        public override int NumberOfDanteOuts
        {
            get
            {
                // Each model has two Dante outputs, even the 4-channel models.
                return 2;
            }
        }
        #endregion
    }
}
