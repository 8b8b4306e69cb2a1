using System;
using System.Linq;
using DalroVio.Audio;
using DalroVio.Entities;
using DalroVio.Audio.Components;

namespace DalroVio.Audio.Models.Flexa {
    /// <summary>
    /// Family of the X Series models.
    /// </summary>
    public class XSeriesModelFamily : FlexaModelFamily {
    }

    /// <summary>
    /// Represents a BaseModel for the X Series
    /// </summary>
    public class XSeriesBaseModel : FlexaBasedModel, ISupportWifi, ISupportAlarmDetection, ISupportAES3, ISupportPowerConfig {
        #region Non-Public Members

        /// <summary>
        /// Set once in the constructor. It feeds three values: the firmware identifier (base
        /// identifier with the digit appended), the display name ("X" plus digit, then " Eth" or "
        /// Dante") and the snapshot identifier ("X-8-unknown" for "8_ND").
        /// </summary>
        private readonly int m_channelNumber;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Initialize a new instance of the <see cref="XSeriesBaseModel"/> class.
        /// </summary>
        /// <param name="version">Formatted and presentable model version.</param>
        internal XSeriesBaseModel(string version)
            : base(version) {
            // Only the first character of version is read. "8_ND" gives 8 and "4_ND" gives 4. A
            // non-digit first character leaves 0, producing names like "X0". An empty version
            // makes Substring throw ArgumentOutOfRangeException, so every version must have at
            // least one character.
            int.TryParse(version.Substring(0, 1), out m_channelNumber);
        }

        #endregion

        #region FlexaBasedModel Member(s)

        /// <summary>
        /// Gets the device Firmware Model Identifier.
        /// </summary>
        /// <value>The <see cref="DalroVio.Entities.IDeviceFamily"/></value>
        public override string FirmwareModelIdentifier { get { return base.FirmwareModelIdentifier + m_channelNumber; } }

        #endregion

        #region BaseModel members

        /// <summary>
        /// Gets the Family Setting 
        /// </summary>
        public override IDeviceFamily DeviceFamily { get { return new XSeriesModelFamily(); } }

        /// <summary>
        /// Gets the device Model Name
        /// </summary>
        /// <value>The X 4 canali</value>
        public override string Name { get { return String.Concat("X", m_channelNumber); } }

        /// <summary>
        /// Gets the Snapshot model Identifier.
        /// </summary>
        /// <remarks>
        ///     <para>Identifier will be something like "X-&lt;Amplifier-Number&gt;-unknown"</para>
        /// </remarks>
        /// <value>Snapshot Model Identifier.</value>
        public override string SnapshotModel { get { return string.Format("X-{0}-unknown", m_channelNumber); } }

        #endregion
    }

    /// <summary>
    /// Represents XSeriesDanteModel Model
    /// </summary>
    public abstract class XSeriesDanteModel : XSeriesBaseModel, ISupportDanteBackupSource, ISupportDanteSource, ISupportDanteRoute {
        #region Constructor

        /// <summary>
        /// Initialize a new instance of <see cref="XSeriesDanteModel"/> class.
        /// </summary>
        /// <param name="version">The version.</param>
        internal XSeriesDanteModel(string version) : base(version) {
        }

        #endregion

        #region Overriden Methods
        /// <summary>
        /// Gets the device Model Name
        /// </summary>
        /// <value>The Base Model Name</value>
        public override string Name { get { return base.Name + " Dante"; } }
        #endregion
    }

    /// <summary>
    /// Represents XSeriesNoDante Model
    /// </summary>
    public abstract class XSeriesNoDanteModel : XSeriesBaseModel {
        #region Constructor

        /// <summary>
        /// Initialize a new instance of <see cref="XSeriesNoDanteModel"/> class.
        /// </summary>
        /// <param name="version">The version.</param>
        internal XSeriesNoDanteModel(string version) : base(version) {
        }

        #endregion

        #region Overriden Methods
        /// <summary>
        /// Gets the device Model Name
        /// </summary>
        /// <value>The Base Model Name</value>
        public override string Name { get { return base.Name + " Eth"; } }
        #endregion
    }

    /// <summary>
    /// Represents X8 No Dante
    /// </summary>
    public class X8NoDanteModel : XSeriesNoDanteModel {
        #region Constructor

        /// <summary>
        /// Initialize a new instance of <see cref="X8NoDanteModel"/> class.
        /// </summary>
        internal X8NoDanteModel() : base("8_ND") {
        }

        #endregion

    }

    /// <summary>
    /// Represents X4 No Dante
    /// </summary>
    public class X4NoDanteModel : XSeriesNoDanteModel {
        #region Constructor

        /// <summary>
        /// Initialize a new instance of <see cref="X4NoDanteModel"/> class.
        /// </summary>
        internal X4NoDanteModel() : base("4_ND") {
        }

        #endregion
    }
}
