/*
 * Shared base for signal-output blocks. It keys state details by a large enum, keeps the links
 * attached to the output, and creates voltage and current meters once the base initialization has
 * run. SignalLink's constructor adds itself to Links, and its DisposeReferences removes it, so the
 * collection must exist from construction on. Each peak meter is paired with its matching RMS
 * meter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Specific type of <see cref="GenericProcessingBlock" />. Implements an <see cref="ISignalOutput" />.
    /// </summary>
    /// <seealso cref="GenericProcessingBlock" />
    /// <seealso cref="ISignalOutput" />
    public abstract class BaseSignalOutput : GenericProcessingBlock, ISignalOutput
    {
        #region Static and Constant Members

        #region StateDetailsEnum

        /// <summary>
        /// Members take implicit values in declaration order starting at 0. The four on the first
        /// line are 0 to 3, Bridged is 4, and MAX_MONO_OUTPUT_CURRENT is 143. Inserting or
        /// reordering a member shifts every value after it.
        /// </summary>
        public enum StateDetailsEnum
        {
			/// <summary>
			/// InnerInitialize reads these four keys for the meters, one key per meter. The input
			/// block instead reads a single key for both of its meters.
			/// </summary>
			VRms, IRms, IPeak, VPeak,
			Bridged,
			Current,
			FixedGain,
			Gain,
			GoalGain,
			Level,
			LoudnessAparameter,
			LoudnessThresholdIndex,
			Offset,
			Power,
			PresenceThreshold,
			RailN,
			RailP,
			Voltage,
			StageAttenuationRead,
			Output_Run_Voltage_Read,
			MaxCurrentClampThresholdDb,
			MaxPowerClampThresholdDb,
			Limiter,
			MuteRelease,
			MaxVoltageClampThresholdDb,
			MaxAutoVoltageClampThresholdDb,
			DigitalGain,
			AnalogGain,
			FinalClippingThreshold,
			OutputClippingThreshold,
			MaxOutputVoltage,
			OutputVoltage,
			MaxOutputCurrent,
			OutputCurrent,
			MAINS_VOLTAGE,
			CLIP_VOLTAGE,
			ACCURATE_CURRENT,
			MAINS_CURRENT,
			VOutputMax,
			VUserOutputMax,
			IOutputMax,
			IUserOutputMax,
			VoltagePeak,
			CurrentPeak,
			PeakOutputThreshold,
			MaximumSupportedOutputVoltage,
			MaximumOutputCurrentPeak,
			MaximumSupportedOutputCurrent,
			MaxVrms,
			MaxVpeak,
			MaxIrms,
			MaxIpeak,
			OutputVoltageStateDetails,
			PeakOutputVoltageStateDetails,
			OutputCurrentStateDetails,
			PeakOutputCurrentStateDetails,
			VoutPeakMax,
			VLimMax,
			ILimMax,
			ILimBridgedMax,
			OutputSensitivityADCLevel,
			MaxOutputVoltageLimit,
			MaxCurrentLimit,
			RMSLimitControl,
			DC,
			Rms,
			Ampere,
			Second,
			VoltageRms,
			CurrentRms,
			LoadImpedanceHighLimit,
			VoltageProtectionThreshold,
			CurrentProtectionThreshold,
			CurrentLimitingThreshold,
			OUTPUT_CURRENT_LIMIT_,
			OUTPUT_VOLTAGE_LIMIT_,
			OUTPUT_LEAKAGE_LIMIT_,
			OUTPUT_MONITORING_LIMIT_,
			ChannelGain,
			OutSensLine,
			MainsLimit,
			MainsTimeLimit,
			OUTPUT_GAIN_THRESHOLD,
			INPUT_SENSITIVITY_THRESHOLD,
			CURRENT_LIMITER_THRESHOLD,
			POWER_LIMITER_THRESHOLD,
			VoltageRmsLimiter,
			VoltagePeakLimiter,
			CurrentRmsLimiter,
			CurrentPeakLimiter,
			OUTVOLTAGE,
			MAINSVOLTAGE,
			OUTCURRENT,
			MAINSCURRENT,
			GainAbsolute,
			SupplyVoltage,
			SupplyVoltageAbsolute,
			NominalImpedance,
			MaxBridgedOutputVoltage,
			MaxOutputCurrentBridged,
			VAR_OUTPUT_VOLTAGE,
			MAX_VAR_OUTPUT_VOLTAGE,
			MAX_OUTPUT_CURRENT,
			CURRENT_LIMIT_VALUE,
			MaxOutputVoltageThreshold,
			MaxOutputVoltageClipping,
			MaxOutputCurrentThreshold,
			MaxOutputCurrentClipping,
			OutputRmsVoltageThreshold,
			OutputPeakVoltageThreshold,
			OutputRmsCurrentThreshold,
			OutputPeakCurrentThreshold,
			VoltagePeak_Limit,
			VoltageRMS_Limit,
			CurrentPeak_Limit,
			CurrentRMS_Limit,
			Limiter_ReleaseThreshold,
			ClippingAlarm_SubReleaseThreshold,
			OverCurrentProt_ReleaseThreshold,
			OverCurrentProt_SubReleaseThreshold,
			AudioVoltRMS,
			RailPlusVoltage,
			CurrentPeakThreshold,
			CurrentRmsThreshold,
			TriggerOnThreshold,
			TriggerOffThreshold,
			UpperCurrentThreshold,
			LowerCurrentThreshold,
			Voltage_Warning_Threshold,
			Voltage_Error_Threshold,
			Current_Warning_Threshold,
			Current_Error_Threshold,
			PeakThreshold,
			OutputVoltageLimit,
			OutputCurrentLimit,
			ImpedanceLowerLimit,
			HI_TH_1,
			TH_1,
			HI_TH_2,
			TH_2,
			MAX_BRIDGE_OUTPUT_VOLTAGE,
			MAX_MONO_OUTPUT_VOLTAGE,
			MAX_BRIDGE_OUTPUT_CURRENT,
			/// <summary>
			/// MasterGain follows as 144. A member appended at the end takes the next value without
			/// moving any earlier one.
			/// </summary>
			MAX_MONO_OUTPUT_CURRENT,
			// Armonia.Workspace's source-channel entity (no value given by the sources).
			MasterGain,
    }

        #endregion

        #endregion


        #region Implementation of ISignalLinkable

        /// <summary>
        /// Gets the links.
        /// </summary>
        /// <value>
        /// The links.
        /// </value>
        public ObservableCollection<ISignalLink> Links { get; private set; }

        #endregion

        #region Implementation of ISignalTermination
        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        public int ID { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the vPeak.
        /// </summary>
        /// <value>
        /// The vPeak.
        /// </value>
        public Meter VPeak { get; set; }
        /// <summary>
        /// Gets the vRms.
        /// </summary>
        /// <value>
        /// The vRms.
        /// </value>
        public Meter VRms { get; set; }
        /// <summary>
        /// Gets the iPeak.
        /// </summary>
        /// <value>
        /// The iPeak.
        /// </value>
        public Meter IPeak { get; set; }
        /// <summary>
        /// Gets the iRms.
        /// </summary>
        /// <value>
        /// The iRms.
        /// </value>
        public Meter IRms { get; set; }
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSignalOutput" /> class.
        /// </summary>
        /// <param name="blockId">The block identifier.</param>
        /// <param name="components">The components.</param>
        /// <param name="parent">The parent.</param>
        protected BaseSignalOutput(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
            // SignalLink builds its Description from this ID when its Output is set. For example,
            // an input with ID 5 linked to this output gives "5->0".
            ID = 0;
            // Links has a private setter, so this is the only collection the output ever has.
            // Links add and remove themselves on it.
            Links = new ObservableCollection<ISignalLink>();
        }
        #endregion

        #region Overriden methods
        /// <summary>Initialize the meter as well</summary>
        protected override void InnerInitialize()
        {
            // The base initialization runs first, and the meters are created only after it.
            base.InnerInitialize();

            VRms = new Meter(this, GetStateDetails<double>(StateDetailsEnum.VRms), "VRms");
            // VRms is built first because the peak meter takes it as its SecondaryMeter. In the
            // other order, SecondaryMeter would receive null.
            VPeak = new Meter(this, GetStateDetails<double>(StateDetailsEnum.VPeak), "VPeak") { SecondaryMeter = VRms };

            IRms = new Meter(this, GetStateDetails<double>(StateDetailsEnum.IRms), "IRms");
            // The same order holds for the current pair: IRms is built before IPeak.
            IPeak = new Meter(this, GetStateDetails<double>(StateDetailsEnum.IPeak), "IPeak") { SecondaryMeter = IRms };
        }
        #endregion
    }
}
