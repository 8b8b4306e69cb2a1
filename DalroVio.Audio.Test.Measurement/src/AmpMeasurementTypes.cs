/*
 * Builds the catalogue of measurement definitions used by amplifier tests. Constructing the class
 * runs the MeasurementTypes base constructor, then SetupAmpMeasurementTypes, which hands one new
 * MeasurementType per entry to the inherited Add. Every entry gives, by position, a name, a
 * MeasurementDevice value, a one-letter code (N, S, F, B or U), two boolean flags, a unit text and
 * an integer. Entries are grouped by device, and within a group they mostly share their settings,
 * differing in name and unit. The class declares no fields of its own, so storage, lookup and any
 * handling of the entries are left to the base class.
 */
namespace DalroVio.Audio.Test.Measurement;

using System;
using DalroVio.Audio.Test.BurnInTypes;

/// <summary>
/// The attribute lets serializers that honour SerializableAttribute persist an instance. That
/// includes the entries it holds through its base class, which must itself be serializable for this
/// to work.
/// </summary>
[Serializable]
public class AmpMeasurementTypes : MeasurementTypes
{
    /// <summary>
    /// C# runs the base constructor before this body, so anything MeasurementTypes sets up or adds
    /// in its own constructor exists before the amplifier entries are added. The amplifier entries
    /// therefore come after any base entries in whatever order Add keeps.
    /// </summary>
    public AmpMeasurementTypes() : base() 
    {
        // This call is the only place in this class that fills the catalogue. A new instance holds
        // the full list as soon as construction finishes, with no separate initialisation step for
        // callers.
        SetupAmpMeasurementTypes();
    }

    /// <summary>
    /// Each call creates a fresh MeasurementType for every line and passes it to Add, in the order
    /// written. Because the method is protected, a subclass may call it, but a second call repeats
    /// every Add. Whether that yields duplicates, replacements or an error is decided by Add in
    /// MeasurementTypes, not here. The arguments are positional, so a new line must keep the same
    /// order as the MeasurementType constructor: name, device, one-letter code, first flag, second
    /// flag, unit, integer. Nothing here checks the values; a typo in a name or unit is stored as
    /// written.
    /// </summary>
    protected void SetupAmpMeasurementTypes()
    {
        // PAL
        Add(new MeasurementType("V_PAL", MeasurementDevice.PAL, "N", true, false, "V", 1000));
        // All five PAL entries use code N, first flag true, second flag false and the integer
        // 1000. They differ only in name and unit. TLOW_PAL and THIGH_PAL both carry the same °C
        // unit, so the name alone tells them apart.
        Add(new MeasurementType("I_PAL", MeasurementDevice.PAL, "N", true, false, "A", 1000));
        Add(new MeasurementType("W_PAL", MeasurementDevice.PAL, "N", true, false, "W", 1000));
        Add(new MeasurementType("TLOW_PAL", MeasurementDevice.PAL, "N", true, false, "°C", 1000));
        Add(new MeasurementType("THIGH_PAL", MeasurementDevice.PAL, "N", true, false, "°C", 1000));
        // Seneca
        Add(new MeasurementType("VRMS_MAIN", MeasurementDevice.Seneca, "N", true, true, "V", 1000));
        // The Seneca block is one of only two places in the list where the second flag is true;
        // the other is the first eight MEZZO entries. Every entry in this group, single-phase and
        // 3PH_ alike, sets both flags true. The 3PH_ names repeat the single-phase set with a
        // prefix, and two totals follow for power and VA. COSFI_MAIN and 3PH_COSFI_MAIN have an
        // empty unit text.
        Add(new MeasurementType("IRMS_MAIN", MeasurementDevice.Seneca, "N", true, true, "A", 1000));
        Add(new MeasurementType("P_MAIN", MeasurementDevice.Seneca, "N", true, true, "W", 1000));
        Add(new MeasurementType("VAR_MAIN", MeasurementDevice.Seneca, "N", true, true, "VA", 1000));
        Add(new MeasurementType("FREQ_MAIN", MeasurementDevice.Seneca, "N", true, true, "Hz", 1000));
        Add(new MeasurementType("COSFI_MAIN", MeasurementDevice.Seneca, "N", true, true, "", 1000));
        Add(new MeasurementType("3PH_VRMS_MAIN", MeasurementDevice.Seneca, "N", true, true, "V", 1000));
        Add(new MeasurementType("3PH_IRMS_MAIN", MeasurementDevice.Seneca, "N", true, true, "A", 1000));
        Add(new MeasurementType("3PH_P_MAIN", MeasurementDevice.Seneca, "N", true, true, "W", 1000));
        Add(new MeasurementType("3PH_VAR_MAIN", MeasurementDevice.Seneca, "N", true, true, "VA", 1000));
        Add(new MeasurementType("3PH_FREQ_MAIN", MeasurementDevice.Seneca, "N", true, true, "Hz", 1000));
        Add(new MeasurementType("3PH_COSFI_MAIN", MeasurementDevice.Seneca, "N", true, true, "", 1000));
        Add(new MeasurementType("3PH_TOTAL_P_MAIN", MeasurementDevice.Seneca, "N", true, true, "W", 1000));
        Add(new MeasurementType("3PH_TOTAL_VAR_MAIN", MeasurementDevice.Seneca, "N", true, true, "VA", 1000));
	    // DHCP TEST
        Add(new MeasurementType("DHCP - Dante MACAddress", MeasurementDevice.DHCP, "S", true, false, "", 1000));
        // The four DHCP entries use code S with an empty unit, unlike the numeric entries around
        // them. Their names contain spaces and a hyphen, so any code that builds or parses these
        // names must keep them exactly, spaces included.
        Add(new MeasurementType("DHCP - Garsalin MACAddress", MeasurementDevice.DHCP, "S", true, false, "", 1000));
        Add(new MeasurementType("DHCP - Dante IP", MeasurementDevice.DHCP, "S", true, false, "", 1000));
        Add(new MeasurementType("DHCP - Garsalin IP", MeasurementDevice.DHCP, "S", true, false, "", 1000));
        // Gigabit_PortSpeed is filed under MeasurementDevice.Undefined and has its first flag
        // false, although it sits under the DHCP heading. The device argument, not the heading
        // comment, is what the entry records.
        Add(new MeasurementType("Gigabit_PortSpeed", MeasurementDevice.Undefined, "N", false, false, "MByte", 1000));
        // DSP4
        Add(new MeasurementType("DSP4_FirmwareVersion_uC", MeasurementDevice.DSP4, "S", true, false, "", 1000));
        // The DSP4 group mixes three codes: S for the two firmware entries, F for the analog
        // signal presence, and N for the rest. Its first flag is not uniform. It is true for the
        // firmware, power supply and accelerometer entries, and false for the temperature, the
        // input source VRms values, the digital presence entry and the three Modules entries.
        Add(new MeasurementType("DSP4_FirmwareVersion_sH", MeasurementDevice.DSP4, "S", true, false, "", 1000));
        Add(new MeasurementType("DSP4_PowerSupply_V12N", MeasurementDevice.DSP4, "N", true, false, "V", 1000));
        Add(new MeasurementType("DSP4_PowerSupply_V12P", MeasurementDevice.DSP4, "N", true, false, "V", 1000));
        Add(new MeasurementType("DSP4_PowerSupply_Vext", MeasurementDevice.DSP4, "N", true, false, "V", 1000));
        // DSP4_Temperature has its first flag false while the power supply and accelerometer
        // entries around it have it true. Moving it between groups or copying a neighbour's line
        // would change that setting.
        Add(new MeasurementType("DSP4_Temperature", MeasurementDevice.DSP4, "N", false, false, "°C", 1000));
        Add(new MeasurementType("DSP4_Accelerometer_X", MeasurementDevice.DSP4, "N", true, false, "g", 1000));
        Add(new MeasurementType("DSP4_Accelerometer_Y", MeasurementDevice.DSP4, "N", true, false, "g", 1000));
        Add(new MeasurementType("DSP4_Accelerometer_Z", MeasurementDevice.DSP4, "N", true, false, "g", 1000));
        Add(new MeasurementType("DSP4_Accelerometer", MeasurementDevice.DSP4, "N", true, false, "g", 1000));
        Add(new MeasurementType("DSP4_InputSource_Analog_VRms", MeasurementDevice.DSP4, "N", false, false, "V", 1000));
        // The analog presence entry uses code F with an empty unit, while the digital presence
        // entry two lines below uses code N with unit V. The two are defined differently even
        // though their names match in form.
        Add(new MeasurementType("DSP4_InputSource_Analog_SignalPresence", MeasurementDevice.DSP4, "F", true, false, "", 1000));
        Add(new MeasurementType("DSP4_InputSource_Digital_VRms", MeasurementDevice.DSP4, "N", false, false, "V", 1000));
        Add(new MeasurementType("DSP4_InputSource_Digital_SignalPresence", MeasurementDevice.DSP4, "N", false, false, "V", 1000));
        Add(new MeasurementType("DSP4_Modules_VOut", MeasurementDevice.DSP4, "N", false, false, "V", 1000));
        Add(new MeasurementType("DSP4_Modules_VOutRms", MeasurementDevice.DSP4, "N", false, false, "V", 1000));
        Add(new MeasurementType("DSP4_Modules_IOut", MeasurementDevice.DSP4, "N", false, false, "A", 1000));
        // K
        Add(new MeasurementType("T_AMP", MeasurementDevice.K, "N", true, false, "°C", 1000));
        // In the K group, every name containing CH, and BOARDS_AMP, has its first flag false. The
        // totals, mains, auxiliary, bus and status entries have it true. Code B appears in the
        // whole list only here, on BOARDS_AMP and CH_IS_IDLE_AMP. The IS_ status entries use code
        // F with an empty unit.
        Add(new MeasurementType("VCH_AMP", MeasurementDevice.K, "N", false, false, "V", 1000));
        Add(new MeasurementType("ICH_AMP", MeasurementDevice.K, "N", false, false, "A", 1000));
        Add(new MeasurementType("WCH_AMP", MeasurementDevice.K, "N", false, false, "W", 1000));
        Add(new MeasurementType("VTOT_AMP", MeasurementDevice.K, "N", true, false, "V", 1000));
        Add(new MeasurementType("ITOT_AMP", MeasurementDevice.K, "N", true, false, "A", 1000));
        Add(new MeasurementType("WTOT_AMP", MeasurementDevice.K, "N", true, false, "W", 1000));
        Add(new MeasurementType("VMAIN_AMP", MeasurementDevice.K, "N", true, false, "V", 1000));
        Add(new MeasurementType("IMAIN_AMP", MeasurementDevice.K, "N", true, false, "A", 1000));
        Add(new MeasurementType("CH_OUT_ATTEN_AMP", MeasurementDevice.K, "N", false, false, "dB", 1000));
        Add(new MeasurementType("CH_INPUT_GAIN_AMP", MeasurementDevice.K, "N", false, false, "dB", 1000));
        Add(new MeasurementType("CH_OUT_VOLTAGE_AMP", MeasurementDevice.K, "N", false, false, "V", 1000));
        Add(new MeasurementType("MAX_MAINS_AMP", MeasurementDevice.K, "N", true, false, "V", 1000));
        Add(new MeasurementType("CH_LIMITER_ENABLED_AMP", MeasurementDevice.K, "F", false, false, "", 1000));
        // BOARDS_AMP is one of the two entries in the file that use code B. The other is
        // CH_IS_IDLE_AMP.
        Add(new MeasurementType("BOARDS_AMP", MeasurementDevice.K, "B", false, false, "", 1000));
        Add(new MeasurementType("IS_ON_AMP", MeasurementDevice.K, "F", true, false, "", 1000));
        Add(new MeasurementType("CH_IS_IDLE_AMP", MeasurementDevice.K, "B", false, false, "", 1000));
        Add(new MeasurementType("POSITIVE_AUX_AMP", MeasurementDevice.K, "N", true, false, "V", 1000));
        Add(new MeasurementType("NEGATIVE_AUX_AMP", MeasurementDevice.K, "N", true, false, "V", 1000));
        Add(new MeasurementType("AUX_5V_AMP", MeasurementDevice.K, "N", true, false, "V", 1000));
        Add(new MeasurementType("MAINS_VOLTAGE_AMP", MeasurementDevice.K, "N", true, false, "V", 1000));
        Add(new MeasurementType("MAINS_CURRENT_AMP", MeasurementDevice.K, "N", true, false, "A", 1000));
        Add(new MeasurementType("V_EXT_AMP", MeasurementDevice.K, "N", true, false, "V", 1000));
        Add(new MeasurementType("POS_BUS_VOLTAGE_AMP", MeasurementDevice.K, "N", true, false, "V", 1000));
        Add(new MeasurementType("NEG_BUS_VOLTAGE_AMP", MeasurementDevice.K, "N", true, false, "V", 1000));
        Add(new MeasurementType("IS_CLOCK_ON_AMP", MeasurementDevice.K, "F", true, false, "", 1000));
        Add(new MeasurementType("IS_VAUX_OK_AMP", MeasurementDevice.K, "F", true, false, "", 1000));
        Add(new MeasurementType("IS_IGBT_OK_AMP", MeasurementDevice.K, "F", true, false, "", 1000));
        Add(new MeasurementType("IS_BOOST_OK_AMP", MeasurementDevice.K, "F", true, false, "", 1000));
        // X
        Add(new MeasurementType("X_PowerSupply_ActivePowerPeak", MeasurementDevice.X, "N", true, false, "W", 1000));
        // Every MeasurementDevice.X entry, from the power supply values down to the TelnetLogs
        // entries, sets the first flag true and the second false, with the integer 1000. Most use
        // code N. The two fan states and V15StdbyPPeak use F, and X_Wifi_Dongle uses S. Several
        // entries, such as NominalImpedance, the dip switches, the Soa gain reductions and the log
        // counters, have an empty unit text.
        Add(new MeasurementType("X_PowerSupply_Fan1Peak", MeasurementDevice.X, "N", true, false, "rpm", 1000));
        Add(new MeasurementType("X_PowerSupply_Fan2Peak", MeasurementDevice.X, "N", true, false, "rpm", 1000));
        Add(new MeasurementType("X_PowerSupply_FansFan1", MeasurementDevice.X, "F", true, false, "", 1000));
        Add(new MeasurementType("X_PowerSupply_FansFan2", MeasurementDevice.X, "F", true, false, "", 1000));
        Add(new MeasurementType("X_PowerSupply_FullHalfBridge", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_PowerSupply_IMainsPeak", MeasurementDevice.X, "N", true, false, "A", 1000));
        Add(new MeasurementType("X_PowerSupply_IMainsRms", MeasurementDevice.X, "N", true, false, "A", 1000));
        Add(new MeasurementType("X_PowerSupply_TempAuxAvg", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_PowerSupply_TempAuxPeak", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_PowerSupply_TempMosLeftAvg", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_PowerSupply_TempMosLeftPeak", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_PowerSupply_TempMosRightAvg", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_PowerSupply_TempMosRightPeak", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_PowerSupply_TempTrasfAvg", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_PowerSupply_TempTrasfPeak", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_PowerSupply_TempTrasfPfcAvg", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_PowerSupply_TempTrasfPfcPeak", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_PowerSupply_V15PPeak", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_PowerSupply_V18NPeak", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_PowerSupply_V18PPeak", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_PowerSupply_V24Peak", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_PowerSupply_VccNPeak", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_PowerSupply_VCCPPeak", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_PowerSupply_VMainsPeak", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_PowerSupply_VMainsRms", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_PowerSupply_VRectPeak", MeasurementDevice.X, "N", true, false, "V", 1000));
        // Unlike the other voltage peak entries beside it, X_PowerSupply_V15StdbyPPeak uses code F
        // with an empty unit. A change to the power supply voltage entries as a block must keep
        // this one apart.
        Add(new MeasurementType("X_PowerSupply_V15StdbyPPeak", MeasurementDevice.X, "F", true, false, "", 1000));
        Add(new MeasurementType("X_Digi_TempDdr", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_Digi_TempDsp", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_InputSource_Analog_VRms", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_InputSource_Analog_VRmsdBV", MeasurementDevice.X, "N", true, false, "dBV", 1000));
        Add(new MeasurementType("X_InputSource_Analog_VPeak", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_InputSource_AES3_VRms", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_InputSource_AES3_VPeak", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_InputSource_Digital1_VRms", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_InputSource_Digital1_VPeak", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_InputSource_Digital2_VRms", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_InputSource_Digital2_VPeak", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_Modules_RailNPeak", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_Modules_RailPPeak", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_Modules_NominalImpedance", MeasurementDevice.X, "N", true, false, "", 1000));
        Add(new MeasurementType("X_Modules_Output_VPeak", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_Modules_Output_VRms_Burst", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_Modules_Output_VRms", MeasurementDevice.X, "N", true, false, "V", 1000));
        // The dBV entries are stored as separate names next to their V counterparts, for example
        // X_Modules_Output_VRms and X_Modules_Output_dBVRms. Each is its own measurement type with
        // its own unit, rather than one value shown two ways.
        Add(new MeasurementType("X_Modules_Output_dBVRms", MeasurementDevice.X, "N", true, false, "dBV", 1000));
        Add(new MeasurementType("X_Modules_Output_dBVRmsMax", MeasurementDevice.X, "N", true, false, "dBV", 1000));
        Add(new MeasurementType("X_Modules_Output_IPeak", MeasurementDevice.X, "N", true, false, "A", 1000));
        Add(new MeasurementType("X_Modules_Output_IRms", MeasurementDevice.X, "N", true, false, "A", 1000));
        Add(new MeasurementType("X_Modules_Output_IRms_Burst", MeasurementDevice.X, "N", true, false, "A", 1000));
        Add(new MeasurementType("X_Modules_Output_WRms_Burst", MeasurementDevice.X, "N", true, false, "W", 1000));
        Add(new MeasurementType("X_Modules_TemperatureAvg", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_Modules_TemperaturePeak", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_Modules_ZDipSwitch", MeasurementDevice.X, "N", true, false, "", 1000));
        Add(new MeasurementType("X_Modules_HPFDipSwitch", MeasurementDevice.X, "N", true, false, "", 1000));
        Add(new MeasurementType("X_ExternalGain", MeasurementDevice.X, "N", true, false, "dB", 1000));
        Add(new MeasurementType("X_PilotToneDetectionRms", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_PilotToneLoadMonitor", MeasurementDevice.X, "N", true, false, "", 1000));
        Add(new MeasurementType("X_PreOutProcOut_VRms", MeasurementDevice.X, "N", true, false, "V", 1000));
        Add(new MeasurementType("X_PreOutProcOut_VPeak", MeasurementDevice.X, "N", true, false, "V", 1000));
        // The six SoaGainReduction names have no X_ prefix but are still filed under
        // MeasurementDevice.X. The device cannot be read reliably from the name prefix and must be
        // taken from the second argument.
        Add(new MeasurementType("SoaGainReductionCurrentClampLimiter", MeasurementDevice.X, "N", true, false, "", 1000));
        Add(new MeasurementType("SoaGainReductionCurrentPeakSdLimiter", MeasurementDevice.X, "N", true, false, "", 1000));
        Add(new MeasurementType("SoaGainReductionCurrentRmsLimiter", MeasurementDevice.X, "N", true, false, "", 1000));
        Add(new MeasurementType("SoaGainReductionPowerLimiter", MeasurementDevice.X, "N", true, false, "", 1000));
        Add(new MeasurementType("SoaGainReductionThermalLimiter", MeasurementDevice.X, "N", true, false, "", 1000));
        Add(new MeasurementType("SoaGainReductionVoltageHfLimiter", MeasurementDevice.X, "N", true, false, "", 1000));
        Add(new MeasurementType("X_Logs_StartCount", MeasurementDevice.X, "N", true, false, "", 1000));
        Add(new MeasurementType("X_Logs_PS_VMainsMax", MeasurementDevice.X, "N", true, false, "", 1000));
        Add(new MeasurementType("X_Logs_PS_VMainsMin", MeasurementDevice.X, "N", true, false, "", 1000));
        Add(new MeasurementType("X_Logs_PS_Fan1Min", MeasurementDevice.X, "N", true, false, "", 1000));
        Add(new MeasurementType("X_Logs_PS_Fan2Min", MeasurementDevice.X, "N", true, false, "", 1000));
        // X_Wifi_Dongle is the only MeasurementDevice.X entry with code S. All its neighbours are
        // numeric or flag entries.
        Add(new MeasurementType("X_Wifi_Dongle", MeasurementDevice.X, "S", true, false, "", 1000));
        Add(new MeasurementType("X_TelnetLogs_PSUHSTemperature", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_TelnetLogs_PSUTransfTemperature", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_TelnetLogs_AMPHSTemperature", MeasurementDevice.X, "N", true, false, "°C", 1000));
        Add(new MeasurementType("X_TelnetLogs_MCUFANCURR", MeasurementDevice.X, "N", true, false, "A", 1000));
        // LITEMOD
        Add(new MeasurementType("LITEMOD_CH1_PROTECT", MeasurementDevice.LITEMOD, "F", true, false, "", 1000));
        // All four LITEMOD entries use code F, first flag true, second flag false and an empty
        // unit. They differ only in name.
        Add(new MeasurementType("LITEMOD_CH2_PROTECT", MeasurementDevice.LITEMOD, "F", true, false, "", 1000));
        Add(new MeasurementType("LITEMOD_VCC_OK", MeasurementDevice.LITEMOD, "F", true, false, "", 1000));
        Add(new MeasurementType("LITEMOD_AMP_READY", MeasurementDevice.LITEMOD, "F", true, false, "", 1000));
        // PSU
        Add(new MeasurementType("PSU_VOLTAGE", MeasurementDevice.Hameg, "N", true, false, "V", 1000));
        // The PSU entries are filed under MeasurementDevice.Hameg, so the device value differs
        // from both the heading comment and the PSU_ prefix. PSU_CURRENT carries the unit text I,
        // the two trip entries use code F, and PSU_VOLTAGE_SUM has an empty unit.
        Add(new MeasurementType("PSU_CURRENT", MeasurementDevice.Hameg, "N", true, false, "I", 1000));
        Add(new MeasurementType("PSU_FUSE_TRIP", MeasurementDevice.Hameg, "F", true, false, "", 1000));
        Add(new MeasurementType("PSU_VOLTAGE_TRIP", MeasurementDevice.Hameg, "F", true, false, "", 1000));
        Add(new MeasurementType("PSU_VOLTAGE_SUM", MeasurementDevice.Hameg, "N", true, false, "", 1000));
        // APx555_B002
        Add(new MeasurementType("APx_Mains_VRms", MeasurementDevice.APx, "N", true, false, "V", 1000));
        // Every APx entry uses code N, first flag true, second flag false and the integer 1000.
        // Their units run from V and A through W and VA to deg for APx_Mains_PowerFactor.
        Add(new MeasurementType("APx_Mains_VPeak", MeasurementDevice.APx, "N", true, false, "V", 1000));
        Add(new MeasurementType("APx_Mains_IRms", MeasurementDevice.APx, "N", true, false, "A", 1000));
        Add(new MeasurementType("APx_Mains_IPeak", MeasurementDevice.APx, "N", true, false, "A", 1000));
        Add(new MeasurementType("APx_Mains_ActivePowerRms", MeasurementDevice.APx, "N", true, false, "W", 1000));
        Add(new MeasurementType("APx_Mains_PowerMaxPeak", MeasurementDevice.APx, "N", true, false, "W", 1000));
        Add(new MeasurementType("APx_Mains_ApparentPowerRms", MeasurementDevice.APx, "N", true, false, "VA", 1000));
        Add(new MeasurementType("APx_Mains_PowerFactor", MeasurementDevice.APx, "N", true, false, "deg", 1000));
        // M300
        Add(new MeasurementType("2ChModuleConn_VccMonN", MeasurementDevice.M300, "N", true, false, "V", 1000));
        // The M300 group is where the last integer departs from 1000. The two _Freq entries use
        // 5000, and 2ChModuleConn_5VDC, _TempMon and _Protect use 1. Any code reading that integer
        // gets these values for these names only; every other entry in the file uses 1000.
        Add(new MeasurementType("2ChModuleConn_VccMonP", MeasurementDevice.M300, "N", true, false, "V", 1000));
        Add(new MeasurementType("2ChModuleConn_12VN", MeasurementDevice.M300, "N", true, false, "V", 1000));
        Add(new MeasurementType("2ChModuleConn_12VP", MeasurementDevice.M300, "N", true, false, "V", 1000));
        Add(new MeasurementType("2ChModuleConn_IoutMon_Lev", MeasurementDevice.M300, "N", true, false, "V", 1000));
        // IoutMon_Freq and VoutMon_Freq, two lines below, are the only entries in the list with
        // 5000 as the last integer.
        Add(new MeasurementType("2ChModuleConn_IoutMon_Freq", MeasurementDevice.M300, "N", true, false, "Hz", 5000));
        Add(new MeasurementType("2ChModuleConn_VoutMon_Lev", MeasurementDevice.M300, "N", true, false, "V", 1000));
        Add(new MeasurementType("2ChModuleConn_VoutMon_Freq", MeasurementDevice.M300, "N", true, false, "Hz", 5000));
        // From this line through SC_IN_Vpeak the last integer is 1. These are the only entries in
        // the file with that value.
        Add(new MeasurementType("2ChModuleConn_5VDC", MeasurementDevice.M300, "N", true, false, "V", 1));
        Add(new MeasurementType("2ChModuleConn_TempMon", MeasurementDevice.M300, "F", true, false, "", 1));
        Add(new MeasurementType("2ChModuleConn_Protect", MeasurementDevice.M300, "F", true, false, "", 1));
        // AUDIOIN_VRMS and SC_IN_Vpeak sit under the M300 heading but are filed under
        // MeasurementDevice.AUDIOIN. Both use code F together with a non-empty unit, dBFS and V,
        // which other F entries in this list do not.
        Add(new MeasurementType("AUDIOIN_VRMS", MeasurementDevice.AUDIOIN, "F", true, false, "dBFS", 1));
        Add(new MeasurementType("SC_IN_Vpeak", MeasurementDevice.AUDIOIN, "F", true, false, "V", 1));
        // FW_Version_Discovery
        Add(new MeasurementType("FW_Version_Discovery", MeasurementDevice.Undefined, "S", true, false, "", 1000));
        // QUATTROCANALI 
        Add(new MeasurementType("Quattrocanali_FirmwareVersion", MeasurementDevice.QUATTROCANALI, "N", true, false, "", 1000));
        // Every QUATTROCANALI entry uses code N, including the two firmware version entries, which
        // DSP4 stores as S. All have the first flag true except Quattrocanali_Rails_Value. Units
        // include Vrms and Arms, which other groups write as plain V and A.
        Add(new MeasurementType("Quattrocanali_Temperature", MeasurementDevice.QUATTROCANALI, "N", true, false, "°C", 1000));
        Add(new MeasurementType("Quattrocanali_VoltageMeter", MeasurementDevice.QUATTROCANALI, "N", true, false, "V", 1000));
        Add(new MeasurementType("Quattrocanali_CurrentMeter", MeasurementDevice.QUATTROCANALI, "N", true, false, "A", 1000));
        Add(new MeasurementType("Quattrocanali_Modules_VOut", MeasurementDevice.QUATTROCANALI, "N", true, false, "V", 1000));
        Add(new MeasurementType("Quattrocanali_Modules_VOutRms", MeasurementDevice.QUATTROCANALI, "N", true, false, "Vrms", 1000));
        Add(new MeasurementType("Quattrocanali_Modules_IOut", MeasurementDevice.QUATTROCANALI, "N", true, false, "A", 1000));
        Add(new MeasurementType("Quattrocanali_Modules_IOutRms", MeasurementDevice.QUATTROCANALI, "N", true, false, "Arms", 1000));
        Add(new MeasurementType("Quattrocanali_Attenuation", MeasurementDevice.QUATTROCANALI, "N", true, false, "", 1000));
        Add(new MeasurementType("Quattrocanali_VMains_Value", MeasurementDevice.QUATTROCANALI, "N", true, false, "V", 1000));
        Add(new MeasurementType("Quattrocanali_VAuxMains_Value", MeasurementDevice.QUATTROCANALI, "N", true, false, "V", 1000));
        Add(new MeasurementType("Quattrocanali_MCUTemperature", MeasurementDevice.QUATTROCANALI, "N", true, false, "°C", 1000));
        // Quattrocanali_Rails_Value is the only entry in its group with the first flag false.
        Add(new MeasurementType("Quattrocanali_Rails_Value", MeasurementDevice.QUATTROCANALI, "N", false, false, "V", 1000));
        Add(new MeasurementType("Quattrocanali_FanSpeed_Value", MeasurementDevice.QUATTROCANALI, "N", true, false, "%", 1000));
        Add(new MeasurementType("Quattrocanali_ExternalGain", MeasurementDevice.QUATTROCANALI, "N", true, false, "dB", 1000));
        Add(new MeasurementType("Quattrocanali_HPFDipSwitch", MeasurementDevice.QUATTROCANALI, "N", true, false, "", 1000));
        Add(new MeasurementType("Quattrocanali_ZDipSwitch", MeasurementDevice.QUATTROCANALI, "N", true, false, "", 1000));
        Add(new MeasurementType("Quattrocanali_HSTemperature", MeasurementDevice.QUATTROCANALI, "N", true, false, "°C", 1000));
        Add(new MeasurementType("Quattrocanali_ActiveFault", MeasurementDevice.QUATTROCANALI, "N", true, false, "", 1000));
        Add(new MeasurementType("Quattrocanali_MCUFANCURR", MeasurementDevice.QUATTROCANALI, "N", true, false, "A", 1000));
        Add(new MeasurementType("Quattrocanali_Alim_FirmwareVersion", MeasurementDevice.QUATTROCANALI, "N", true, false, "", 1000));
        // MEZZO
        Add(new MeasurementType("Mzo_TempTrasf", MeasurementDevice.MEZZO, "N", true, true, "°C", 1000));
        // The first eight MEZZO entries, from Mzo_TempTrasf to Mzo_VAuxN, set both flags true,
        // matching the Seneca block. Mzo_FanCurrent among them has an empty unit text.
        Add(new MeasurementType("Mzo_TempHeatSink", MeasurementDevice.MEZZO, "N", true, true, "°C", 1000));
        Add(new MeasurementType("Mzo_VMainsRms", MeasurementDevice.MEZZO, "N", true, true, "V", 1000));
        Add(new MeasurementType("Mzo_VccP", MeasurementDevice.MEZZO, "N", true, true, "V", 1000));
        Add(new MeasurementType("Mzo_VccN", MeasurementDevice.MEZZO, "N", true, true, "V", 1000));
        Add(new MeasurementType("Mzo_FanCurrent", MeasurementDevice.MEZZO, "N", true, true, "", 1000));
        Add(new MeasurementType("Mzo_VAuxP", MeasurementDevice.MEZZO, "N", true, true, "V", 1000));
        Add(new MeasurementType("Mzo_VAuxN", MeasurementDevice.MEZZO, "N", true, true, "V", 1000));
        // From here on, every MEZZO name ending in CH has both flags false. Mzo_TempAmbPeak and
        // Mzo_FanAlarms have the first flag true. Mzo_VRmsCHdBV and Mzo_Source1VRmsCHdBV are kept
        // as separate entries from their V counterparts.
        Add(new MeasurementType("Mzo_TempCH", MeasurementDevice.MEZZO, "N", false, false, "°C", 1000));
        Add(new MeasurementType("Mzo_TempAmbPeak", MeasurementDevice.MEZZO, "N", true, false, "°C", 1000));
        Add(new MeasurementType("Mzo_PilotToneDetectionWaysCH", MeasurementDevice.MEZZO, "N", false, false, "", 1000));
        Add(new MeasurementType("Mzo_PilotToneDetectionImpedanceWaysCH", MeasurementDevice.MEZZO, "N", false, false, "", 1000));
        Add(new MeasurementType("Mzo_NominalImpedanceDetectionWaysCH", MeasurementDevice.MEZZO, "N", false, false, "", 1000));
        Add(new MeasurementType("Mzo_VPeakCH", MeasurementDevice.MEZZO, "N",  false, false, "V", 1000));
        Add(new MeasurementType("Mzo_VRmsCH", MeasurementDevice.MEZZO, "N",  false, false, "V", 1000));
        Add(new MeasurementType("Mzo_VRmsCHdBV", MeasurementDevice.MEZZO, "N",  false, false, "dBV", 1000));
        Add(new MeasurementType("Mzo_IPeakCH", MeasurementDevice.MEZZO, "N",  false, false, "A", 1000));
        Add(new MeasurementType("Mzo_IRmsCH", MeasurementDevice.MEZZO, "N",  false, false, "A", 1000));
        Add(new MeasurementType("Mzo_NominalImpedanceCH", MeasurementDevice.MEZZO, "N", false, false, "", 1000));
        Add(new MeasurementType("Mzo_SlowMeterGPIScaledValueCH", MeasurementDevice.MEZZO, "N", false, false, "", 1000));
        Add(new MeasurementType("Mzo_FastMeterVPeakInputMatrixCH", MeasurementDevice.MEZZO, "N", false, false, "V", 1000));
        Add(new MeasurementType("Mzo_FastMeterVRmsInputMatrixCH", MeasurementDevice.MEZZO, "N", false, false, "V", 1000));
        Add(new MeasurementType("Mzo_Source1VPeakCH", MeasurementDevice.MEZZO, "N", false, false, "V", 1000));
        Add(new MeasurementType("Mzo_Source1VRmsCH", MeasurementDevice.MEZZO, "N", false, false, "V", 1000));
        Add(new MeasurementType("Mzo_Source1VRmsCHdBV", MeasurementDevice.MEZZO, "N", false, false, "dBV", 1000));
        Add(new MeasurementType("Mzo_Source2VPeakCH", MeasurementDevice.MEZZO, "N", false, false, "V", 1000));
        Add(new MeasurementType("Mzo_Source2VRmsCH", MeasurementDevice.MEZZO, "N", false, false, "V", 1000));
        Add(new MeasurementType("Mzo_Source3VPeakCH", MeasurementDevice.MEZZO, "N", false, false, "V", 1000));
        Add(new MeasurementType("Mzo_Source3VRmsCH", MeasurementDevice.MEZZO, "N", false, false, "V", 1000));
        Add(new MeasurementType("Mzo_Source4VPeakCH", MeasurementDevice.MEZZO, "N", false, false, "V", 1000));
        Add(new MeasurementType("Mzo_Source4VRmsCH", MeasurementDevice.MEZZO, "N", false, false, "V", 1000));
        Add(new MeasurementType("Mzo_SourceSelectedCH", MeasurementDevice.MEZZO, "N", false, false, "", 1000));
        Add(new MeasurementType("Mzo_Source1PresenceCH", MeasurementDevice.MEZZO, "N", false, false, "", 1000));
        Add(new MeasurementType("Mzo_Source2PresenceCH", MeasurementDevice.MEZZO, "N", false, false, "", 1000));
        Add(new MeasurementType("Mzo_Source3PresenceCH", MeasurementDevice.MEZZO, "N", false, false, "", 1000));
        Add(new MeasurementType("Mzo_Source4PresenceCH", MeasurementDevice.MEZZO, "N", false, false, "", 1000));
        Add(new MeasurementType("Mzo_FanAlarms", MeasurementDevice.MEZZO, "N", true, false, "", 1000));
        // Mzo_GenericFault uses code U. Only four entries in the file use U: this one,
        // WFS_AmpStatus, WFS_PsuStatus and ExternalField.
        Add(new MeasurementType("Mzo_GenericFault", MeasurementDevice.MEZZO, "U", true, false, "", 1000));
        // WFS
        Add(new MeasurementType("WFS_PowerFactor", MeasurementDevice.WFS, "N", false, false, "", 1000));
        // All WFS entries before WFS_AmpStatus have both flags false. Their units are mixed, so
        // the same kind of quantity can carry different units. WFS_STH1VRMS is in V while STH2 and
        // STH3 are in mV, WFS_STH1IRMS is in A while STH2 and STH3 are in mA, and the mains
        // current entries carry I.
        Add(new MeasurementType("WFS_ActivePower", MeasurementDevice.WFS, "N", false, false, "", 1000));
        Add(new MeasurementType("WFS_VMainsRms", MeasurementDevice.WFS, "N", false, false, "V", 1000));
        Add(new MeasurementType("WFS_VMainsPeak", MeasurementDevice.WFS, "N", false, false, "V", 1000));
        Add(new MeasurementType("WFS_IMainsRms", MeasurementDevice.WFS, "N", false, false, "I", 1000));
        Add(new MeasurementType("WFS_IMainsPeak", MeasurementDevice.WFS, "N", false, false, "I", 1000));
        Add(new MeasurementType("WFS_TempTrasf", MeasurementDevice.WFS, "N", false, false, "°C", 1000));
        Add(new MeasurementType("WFS_TempHeatSink", MeasurementDevice.WFS, "N", false, false, "°C", 1000));
        Add(new MeasurementType("WFS_TempAct", MeasurementDevice.WFS, "N", false, false, "°C", 1000));
        Add(new MeasurementType("WFS_VRailMin", MeasurementDevice.WFS, "N", false, false, "V", 1000));
        Add(new MeasurementType("WFS_VRailMax", MeasurementDevice.WFS, "N", false, false, "V", 1000));
        Add(new MeasurementType("WFS_VRailAvg", MeasurementDevice.WFS, "N", false, false, "V", 1000));
        Add(new MeasurementType("WFS_WorstHeadroom", MeasurementDevice.WFS, "N", false, false, "", 1000));
        Add(new MeasurementType("WFS_TempHSRefPositionSensor", MeasurementDevice.WFS, "N", false, false, "°C", 1000));
        Add(new MeasurementType("WFS_TempHSPowerICSensor", MeasurementDevice.WFS, "N", false, false, "°C", 1000));
        Add(new MeasurementType("WFS_FanTachometerPulses1", MeasurementDevice.WFS, "N", false, false, "", 1000));
        Add(new MeasurementType("WFS_FanTachometerPulses2", MeasurementDevice.WFS, "N", false, false, "", 1000));
        Add(new MeasurementType("WFS_STH1VRMS", MeasurementDevice.WFS, "N", false, false, "V", 1000));
        Add(new MeasurementType("WFS_STH2VRMS", MeasurementDevice.WFS, "N", false, false, "mV", 1000));
        Add(new MeasurementType("WFS_STH3VRMS", MeasurementDevice.WFS, "N", false, false, "mV", 1000));
        Add(new MeasurementType("WFS_STH1IRMS", MeasurementDevice.WFS, "N", false, false, "A", 1000));
        Add(new MeasurementType("WFS_STH2IRMS", MeasurementDevice.WFS, "N", false, false, "mA", 1000));
        Add(new MeasurementType("WFS_STH3IRMS", MeasurementDevice.WFS, "N", false, false, "mA", 1000));
        Add(new MeasurementType("WFS_ST20HzVRMS", MeasurementDevice.WFS, "N", false, false, "V", 1000));
        Add(new MeasurementType("WFS_ST20KHzVRMS", MeasurementDevice.WFS, "N", false, false, "V", 1000));
        Add(new MeasurementType("WFS_ST20HzIRMS", MeasurementDevice.WFS, "N", false, false, "A", 1000));
        Add(new MeasurementType("WFS_ST20KHzIRMS", MeasurementDevice.WFS, "N", false, false, "A", 1000));
        Add(new MeasurementType("WFS_STNOISEVRMS", MeasurementDevice.WFS, "N", false, false, "dB", 1000));
        Add(new MeasurementType("WFS_STNOISEIRMS", MeasurementDevice.WFS, "N", false, false, "dB", 1000));
        // WFS_VTHD and WFS_ITHD are given in percent, and the two noise entries above them in dB.
        // Code that compares WFS values must take the unit text into account rather than assume
        // one scale for the group.
        Add(new MeasurementType("WFS_VTHD", MeasurementDevice.WFS, "N", false, false, "%", 1000));
        Add(new MeasurementType("WFS_ITHD", MeasurementDevice.WFS, "N", false, false, "%", 1000));
        Add(new MeasurementType("WFS_VoutRMS", MeasurementDevice.WFS, "N", false, false, "V", 1000));
        Add(new MeasurementType("WFS_IoutRMS", MeasurementDevice.WFS, "N", false, false, "A", 1000));
        Add(new MeasurementType("WFS_Headroom", MeasurementDevice.WFS, "N", false, false, "", 1000));
        Add(new MeasurementType("WFS_MuteGainState", MeasurementDevice.WFS, "N", false, false, "", 1000));
        Add(new MeasurementType("WFS_InputGain", MeasurementDevice.WFS, "N", false, false, "", 1000));
        Add(new MeasurementType("WFS_ClipLimiterGain", MeasurementDevice.WFS, "N", false, false, "", 1000));
        Add(new MeasurementType("WFS_ClipLimiterState", MeasurementDevice.WFS, "N", false, false, "", 1000));
        Add(new MeasurementType("WFS_MuteGain", MeasurementDevice.WFS, "N", false, false, "", 1000));
        Add(new MeasurementType("WFS_MuteGainSelfTest", MeasurementDevice.WFS, "N", false, false, "", 1000));
        Add(new MeasurementType("WFS_TempRef", MeasurementDevice.WFS, "N", false, false, "°C", 1000));
        Add(new MeasurementType("WFS_TempIC", MeasurementDevice.WFS, "N", false, false, "°C", 1000));
        // WFS_AmpStatus and WFS_PsuStatus are the only WFS entries with the first flag true, and
        // both use code U. The ExternalField entry that follows also uses code U with the first
        // flag true and MeasurementDevice.Undefined. It is the last Add, so it ends up after every
        // device group in the order Add receives entries.
        Add(new MeasurementType("WFS_AmpStatus", MeasurementDevice.WFS, "U", true, false, "", 1000));
        Add(new MeasurementType("WFS_PsuStatus", MeasurementDevice.WFS, "U", true, false, "", 1000));
        //External controller detection
        Add(new MeasurementType("ExternalField", MeasurementDevice.Undefined, "U", true, false, "", 1000));
    }
}
