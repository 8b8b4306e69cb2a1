/*
 * Decodes the payloads of read responses from a four-channel amplifier into typed, read-only
 * properties. Every class overrides DecodePayload: it calls the base decoder first, then requires
 * a given count of Collections, each an RCPAdvReadParametersCollection. It then copies values out
 * of those collections' Data at fixed byte offsets, or reads them as NUL-terminated strings. A
 * false return means the payload did not have the expected shape. DiscoveryInfoResponse builds
 * identity strings from five collections. The channel classes accept two or four collections, one
 * per channel, and size their arrays to match.
 */
namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Incoming.Read;

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Helper;
using DalroVio.Audio.Common.Interfaces.RCP;
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Network;
using DalroVio.Network.Messages;
using System;

#region Public Classes

/// <summary>
/// Turns the discovery answer into network addresses, serial numbers, firmware text and composed
/// model, discovery and vendor strings.
/// </summary>
public class DiscoveryInfoResponse : BaseIncomingMessage, IDSPModelAwareMessage, IFirmwareAwareMessage, IInitializationMessage, IMessage, IDiscoveryStringAwareMessage, IManufacturerAwareMessage, IGarsalinSerialAwareMessage
{
    #region Public Properties

    public DspType DspModel { get; private set; }

    public string VendorModel { get; private set; }

    public string VendorString { get; private set; }

    public string DiscoveryString { get; private set; }

    public string FirmwareVersionString { get; private set; }

    public string ModelId { get; private set; }

    /// <summary>
    /// Joins ModelId and SerialNumber with a pipe, e.g. ModelId "QN1204-X" and serial "AB12" give
    /// "QN1204-X|AB12"; it is computed on each read, so it reflects any suffix appended to ModelId.
    /// </summary>
    public string UniqueId => string.Format("{0}|{1}", this.ModelId, this.SerialNumber);

    public string ManufacturerId { get; private set; }

    public string GarsalinSerial { get; private set; }

    public string IPAddress { get; private set; }

    public string MACAddress { get; private set; }

    public string SerialNumber { get; private set; }

    public DiscoveryInfoResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Properties

    #region Protected Methods

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        // All outputs are reset before decoding, so a false return from the base or the shape
        // check leaves these defaults. FirmwareVersionString is reset to null rather than empty,
        // and DspModel is always the four-channel value.
        this.FirmwareVersionString = null;
        this.SerialNumber = string.Empty;
        this.MACAddress = string.Empty;
        this.IPAddress = string.Empty;
        this.DspModel = DspType.DSP_4CHNDSP;

        this.VendorModel = string.Empty;
        this.VendorString = string.Empty;
        this.DiscoveryString = string.Empty;

        this.ManufacturerId = string.Empty;
        this.GarsalinSerial = string.Empty;

        if (!base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            return false;
        }

        // Exactly five read collections are expected: 0 holds IP and MAC bytes, 1 the serials, 2
        // the device-type byte, 3 the firmware text and 4 the discovery text. Any other count or
        // type returns false.
        if (this.Collections.Count == 5 &&
            this.Collections[0] is RCPAdvReadParametersCollection tagRO0 &&
            this.Collections[1] is RCPAdvReadParametersCollection tagRO1 &&
            this.Collections[2] is RCPAdvReadParametersCollection tagRO2 &&
            this.Collections[3] is RCPAdvReadParametersCollection tagRO3 &&
            this.Collections[4] is RCPAdvReadParametersCollection tagRO4)
        {
            this.IPAddress =
                tagRO0.GetByte(0).ToString() + "." +
                tagRO0.GetByte(1).ToString() + "." +
                tagRO0.GetByte(2).ToString() + "." +
                tagRO0.GetByte(3).ToString();

            // Bytes 4–9 become lowercase two-digit hex joined by colons, so 0x0A prints as "0a".
            this.MACAddress =
                tagRO0.GetByte(4).ToString("x2") + ":" +
                tagRO0.GetByte(5).ToString("x2") + ":" +
                tagRO0.GetByte(6).ToString("x2") + ":" +
                tagRO0.GetByte(7).ToString("x2") + ":" +
                tagRO0.GetByte(8).ToString("x2") + ":" +
                tagRO0.GetByte(9).ToString("x2");

            // The whole collection is read as text, trailing NULs are dropped and the rest is
            // split on NUL, e.g. "AB12\0CD34\0\0" gives ["AB12", "CD34"].
            var serialNumbers = tagRO1.GetString((int)tagRO1.Size, 0).TrimEnd('\0').Split('\0');

            this.GarsalinSerial = serialNumbers[0];

            // The second serial is used only when present and not blank; otherwise SerialNumber
            // repeats GarsalinSerial, so "AB12" alone sets both to "AB12".
            this.SerialNumber = serialNumbers.Length > 1 ?
                (string.IsNullOrWhiteSpace(serialNumbers[1]) ? this.GarsalinSerial : serialNumbers[1]) : this.GarsalinSerial;

            // Only trailing NULs are removed here; inner NULs still separate the fields split out
            // further down.
            var discoveryString = tagRO4.GetString((int)tagRO4.Size, 0).TrimEnd('\0');
            this.FirmwareVersionString = tagRO3.GetString((int)tagRO3.Size, 0).TrimEnd('\0');

            var deviceTypeCode = string.Empty;

            // Firmware older than 1.2.0.13 is always a Q4804
            if (FirmwareVersion.TryParse(this.FirmwareVersionString, out var version) &&
                version.Version < Version.Parse("1.2.0.13"))
            {
                deviceTypeCode = "4804";
                // Replacing the whole discovery text means old firmware never yields a
                // ManufacturerId or VendorModel, and ModelId is always "QN4804-Q4804".
                discoveryString = "Q4804";
            }
            else
            {
                // A firmware string that does not parse also lands here, so the device-type byte
                // decides for it as for newer firmware.
                switch (tagRO2.GetByte(0))
                {
                    case 0:
                        deviceTypeCode = "1204";
                        break;

                    case 1:
                        deviceTypeCode = "4804";
                        break;

                    case 2:
                        deviceTypeCode = "2404";
                        break;

                    case 3:
                        deviceTypeCode = "1604";
                        break;

                    default:
                        // An unknown type byte rejects the message even though the IP, MAC,
                        // serials and firmware text have already been assigned above.
                        return false;
                }
            }

            // Field 0 is the model suffix, field 1 the manufacturer and field 2 the vendor model,
            // e.g. "X\0M\0V" with type byte 2 gives ModelId "QN2404-X", ManufacturerId "M" and
            // VendorModel "V".
            var discoveryStringSplit = discoveryString.Split('\0');

            discoveryString = discoveryStringSplit[0];

            this.ModelId = $"QN{deviceTypeCode}-{discoveryString}";

            this.DiscoveryString = $"{this.ModelId}|{this.GarsalinSerial}|{this.FirmwareVersionString}";
            this.ManufacturerId = discoveryStringSplit.Length > 1 ? discoveryStringSplit[1] : string.Empty;
            this.VendorModel = discoveryStringSplit.Length > 2 ? discoveryStringSplit[2] : string.Empty;

            // Unless the helper says to ignore vendor strings, a non-empty vendor model is
            // appended directly, e.g. "QN2404-X" plus "V" gives "QN2404-XV".
            if (!NetworkDiscoveryHelper.ShouldIgnoreVendorString() && !string.IsNullOrEmpty(this.VendorModel))
            {
                this.ModelId += this.VendorModel;
            }

            // Starts with a pipe, then the DSP model, then VendorModel if present or ModelId if
            // not. In the latter case ModelId has no vendor suffix.
            this.VendorString = $"|{this.DspModel}|{(string.IsNullOrEmpty(this.VendorModel) ? this.ModelId : this.VendorModel)}|{this.SerialNumber}";

            return true;
        }

        return false;
    }

    #endregion Protected Methods
}

/// <summary>
/// Expects a single read collection and takes the fault code as a 32-bit integer from its first
/// bytes.
/// </summary>
public class GetActiveFaultResponse : BaseIncomingMessage
{
    #region Public Constructors

    public GetActiveFaultResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public int Fault { get; private set; }

    #endregion Public Properties

    #region Protected Methods

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (!base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            return false;
        }

        if (this.Collections.Count == 1 &&
            this.Collections[0] is RCPAdvReadParametersCollection tagRO0)
        {
            this.Fault = tagRO0.GetInt32(0);
            return true;
        }

        return false;
    }

    #endregion Protected Methods
}

/// <summary>
/// Reads one attenuation value per channel, with the channel count taken from how many collections
/// arrived.
/// </summary>
public class GetAttenuationResponse : BaseIncomingMessage, IGetAttenuationParameters
{
    #region Public Constructors

    public GetAttenuationResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public int Channels { get; private set; }

    public double[] Attenuation { get; private set; }

    #endregion Public Properties

    #region Protected Methods

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (!base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            return false;
        }

        // Only two- or four-channel answers are accepted; otherwise Attenuation becomes empty and
        // Channels keeps its previous value.
        if (this.Collections.Count != 2 && this.Collections.Count != 4)
        {
            this.Attenuation = new double[0];
            return false;
        }

        this.Channels = this.Collections.Count;

        this.Attenuation = new double[this.Channels];
        for (int channel = 0; channel < this.Channels; channel++)
        {
            if (this.Collections[channel] is RCPAdvReadParametersCollection collection)
            {
                // Bytes 0–3 are read as a float and widened to double. A collection of another
                // type leaves that channel at 0 but still returns true.
                this.Attenuation[channel] = BitConverter.ToSingle(collection.Data, 0);
            }
        }

        return true;
    }

    #endregion Protected Methods
}

/// <summary>
/// Expects one read collection and reports a single on/off status from it.
/// </summary>
public class GetCallStatusResponse : BaseIncomingMessage
{
    #region Public Constructors

    public GetCallStatusResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public bool Status { get; private set; }

    #endregion Public Properties

    #region Protected Methods

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (!base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            return false;
        }

        if (this.Collections.Count == 1 &&
            this.Collections[0] is RCPAdvReadParametersCollection tagRO0)
        {
            // Only the first byte counts, and any nonzero value reads as true.
            this.Status = BitConverter.ToBoolean([tagRO0.GetByte(0)], 0);
            return true;
        }

        return false;
    }

    #endregion Protected Methods
}

/// <summary>
/// Decodes a per-channel status block into parallel arrays indexed by channel, with alarm bits also
/// split out into separate flag arrays.
/// </summary>
public class GetChannelStatusResponse : BaseIncomingMessage, IChannelStatusParameters
{
    #region Private Fields

    /// <summary>
    /// Byte layout of each channel block: float gain at 0–3, 32-bit alarm mask at 4–7, then
    /// single-byte settings at 8–13.
    /// </summary>
    private const int CLIPPINGSTATUS_OFFSET = 13;
    private const int CUTOFF_FREQ_OFFSET = 10;
    private const int GENERICALARM_OFFSET = 4;
    private const int HPFENABLE_OFFSET = 9;
    private const int IMPEDANCELEVEL_OFFSET = 11;
    private const int POTGAIN_OFFSET = 0;
    private const int SIGNALPRESENCE_OFFSET = 8;
    private const int VOLTAGECLIPLEVEL_OFFSET = 12;

    #endregion Private Fields

    #region Public Constructors

    public GetChannelStatusResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public int Channels { get; private set; }

    public bool[] ClippingStatus { get; private set; }

    public CutOffFrequency[] CutOffFrequencys { get; private set; }

    public GenericAlarmChannelStatusMask[] GenericAlarm { get; private set; }

    public bool[] HPFEnableStatus { get; private set; }

    public ImpedanceLevel[] ImpedanceLevels { get; private set; }

    public bool[] IsFault { get; private set; }

    public bool[] IsOverTemperature { get; private set; }

    public bool[] IsSOAThermalActive { get; private set; }

    public bool[] IsVRailFault { get; private set; }

    public double[] PotGain { get; private set; }

    public bool[] SignalPresenceStatus { get; private set; }

    public VoltageClipLevel[] VoltageClipLevels { get; private set; }

    #endregion Public Properties

    #region Private Methods

    /// <summary>
    /// Replaces every array with a fresh zeroed one of the given length. The default of 0 leaves
    /// empty arrays after a failure; Channels is not reset.
    /// </summary>
    private void InvalidateAll(int channels = 0)
    {
        this.PotGain = new double[channels];
        this.SignalPresenceStatus = new bool[channels];
        this.HPFEnableStatus = new bool[channels];
        this.ClippingStatus = new bool[channels];
        this.IsFault = new bool[channels];
        this.IsVRailFault = new bool[channels];
        this.IsOverTemperature = new bool[channels];
        this.IsSOAThermalActive = new bool[channels];
        this.CutOffFrequencys = new CutOffFrequency[channels];
        this.ImpedanceLevels = new ImpedanceLevel[channels];
        this.VoltageClipLevels = new VoltageClipLevel[channels];
        this.GenericAlarm = new GenericAlarmChannelStatusMask[channels];
    }

    #endregion Private Methods

    #region Protected Methods

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (!base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            return false;
        }

        // As with attenuation, only two- or four-channel answers are decoded.
        if (this.Collections.Count != 2 && this.Collections.Count != 4)
        {
            this.InvalidateAll();
            return false;
        }

        this.Channels = this.Collections.Count;

        // Arrays are allocated at full length first so the loop can fill each channel index.
        this.InvalidateAll(this.Channels);

        for (int channel = 0; channel < this.Channels; channel++)
        {
            if (this.Collections[channel] is RCPAdvReadParametersCollection tagRO0)
            {
                PotGain[channel] = BitConverter.ToSingle(tagRO0.Data, POTGAIN_OFFSET);
                SignalPresenceStatus[channel] = BitConverter.ToBoolean(tagRO0.Data, SIGNALPRESENCE_OFFSET);
                HPFEnableStatus[channel] = BitConverter.ToBoolean(tagRO0.Data, HPFENABLE_OFFSET);

                // The four bytes at offset 4 are treated as a flag mask; the four Is* arrays below
                // are each one bit of it.
                var genericAlarm = (GenericAlarmChannelStatusMask)BitConverter.ToUInt32(tagRO0.Data, GENERICALARM_OFFSET);

                this.GenericAlarm[channel] = genericAlarm;

                this.IsFault[channel] = genericAlarm.HasFlag(GenericAlarmChannelStatusMask.ClipLevelFault);
                this.IsVRailFault[channel] = genericAlarm.HasFlag(GenericAlarmChannelStatusMask.VRailFault);
                this.IsOverTemperature[channel] = genericAlarm.HasFlag(GenericAlarmChannelStatusMask.OverTemp);
                this.IsSOAThermalActive[channel] = genericAlarm.HasFlag(GenericAlarmChannelStatusMask.SOAThermalProtectionActive);

                // A nonzero byte 10 means 70 Hz and zero means 35 Hz.
                this.CutOffFrequencys[channel] = BitConverter.ToBoolean(tagRO0.Data, CUTOFF_FREQ_OFFSET) ?
                    CutOffFrequency.Hz70 :
                    CutOffFrequency.Hz35;

                this.ImpedanceLevels[channel] = BitConverter.ToBoolean(tagRO0.Data, IMPEDANCELEVEL_OFFSET) ?
                    ImpedanceLevel.ImpedanceLevelOne :
                    ImpedanceLevel.ImpedanceLevelTwo;
                // The clip-level byte is read only for impedance level one; level two always
                // reports Unknown.
                if (this.ImpedanceLevels[channel] == ImpedanceLevel.ImpedanceLevelOne)
                {
                    this.VoltageClipLevels[channel] = BitConverter.ToBoolean(tagRO0.Data, VOLTAGECLIPLEVEL_OFFSET) ?
                        VoltageClipLevel.Offset20dB :
                        VoltageClipLevel.Offset15dB;
                }
                else
                {
                    this.VoltageClipLevels[channel] = VoltageClipLevel.Unknown;
                }

                // Only bit 1 of byte 13 counts, so 0x03 gives true and 0x01 gives false.
                this.ClippingStatus[channel] = (tagRO0.Data[CLIPPINGSTATUS_OFFSET] & 0x02) != 0;
            }
            else
            {
                // One collection of the wrong type discards the channels already decoded and
                // leaves every array empty.
                this.InvalidateAll();
                return false;
            }
        }

        return true;
    }

    #endregion Protected Methods
}

/// <summary>
/// Reads the firmware information text from a single collection.
/// </summary>
public class GetFirmwareInfoResponse : BaseIncomingMessage, IGetFirmwareInfoParameters
{
    #region Private Fields

    private string _firmwareInfo = string.Empty;

    #endregion Private Fields

    #region Public Constructors

    public GetFirmwareInfoResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public string FirmwareInfo
    {
        get { return this._firmwareInfo; }
        set { this._firmwareInfo = value; }
    }

    #endregion Public Properties

    #region Protected Methods

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        decodedCount = 0;

        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            if (this.Collections.Count == 1 &&
                this.Collections[0] is RCPAdvReadParametersCollection tagRO0)
            {
                // The collection is read as text with trailing NULs removed; any inner NULs are
                // kept in FirmwareInfo.
                this.FirmwareInfo = tagRO0.GetString((int)tagRO0.Size, 0).TrimEnd('\0');
                return true;
            }

            return false;
        }

        return false;
    }

    #endregion Protected Methods
}

/// <summary>
/// Decodes one global status block: temperatures, mains peaks, fan and gain values, setting flags
/// and an alarm mask.
/// </summary>
internal class GetGenericStatusResponse : BaseIncomingMessage, IGenericStatusParameters
{
    #region Private Fields

    /// <summary>
    /// Layout: floats every four bytes from 0 to 36, single-byte flags at 40–43, a two-byte mains
    /// status at 44, the alarm mask at 48 and an optional float at 52.
    /// </summary>
    private const int BREAKER_SAVE_SETTING_STATUS_OFFSET = 42;
    private const int CH1_MASTER_SETTING_STATUS_OFFSET = 40;
    private const int ENERGY_SAVE_SETTING_STATUS_OFFSET = 43;
    private const int FAN_PWM_DUTY_OFFSET = 32;
    private const int GAIN_SETTINGS_OFFSET = 36;
    private const int GLOBAL_ALARMS_OFFSET = 48;
    private const int MAINS_SETTING_STATUS_OFFSET = 44;
    private const int MCU_FAN_CURRENT_OFFSET = 52;
    private const int MODE_2OHM_SETTING_STATUS_OFFSET = 41;
    private const int TEMP_CH12_OFFSET = 12;
    private const int TEMP_CH34_OFFSET = 16;
    private const int TEMP_HS_OFFSET = 0;
    private const int TEMP_MCU_OFFSET = 20;
    private const int TEMP_TRASF1_OFFSET = 4;
    private const int TEMP_TRASF2_OFFSET = 8;
    private const int VMAINS_AUX_PK_OFFSET = 28;
    private const int VMAINS_PK_OFFSET = 24;

    #endregion Private Fields

    #region Public Constructors

    public GetGenericStatusResponse(byte[] buffer, int offset, int count)
        : base(buffer, offset, count)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    public bool BreakerSaveSettingStatus { get; private set; }

    public bool Ch1MasterSettingStatus { get; private set; }

    public bool EnergySaveSettingStatus { get; private set; }

    public double FanPwmDuty { get; private set; }

    public double GainSettings { get; private set; }

    public GenericAlarmStatusMask GenericAlarm { get; private set; }

    public bool IsGlobalFanFault { get; private set; }

    public bool IsGlobalOverTempFault { get; private set; }

    public bool IsGlobalTempPSFault { get; private set; }

    public bool IsGlobalVAuxFault { get; private set; }

    public MainsStatus MainsSettingStatus { get; private set; }

    public double? MCUFanCurrent { get; private set; }

    public bool ModeTwoOhmSettingStatus { get; private set; }

    public double TempCh12 { get; private set; }

    public double TempCh34 { get; private set; }

    public double TempHs { get; set; }

    public double TempMCU { get; private set; }

    public double TempTrasf1 { get; private set; }

    public double TempTrasf2 { get; private set; }

    public double VMains_pk { get; private set; }

    public double VMainsAux_pk { get; private set; }

    #endregion Public Properties

    #region Protected Methods

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            if (this.Collections.Count == 1 &&
                this.Collections[0] is RCPAdvReadParametersCollection tagRO0)
            {
                // Four alarm bits are exposed again as separate booleans below.
                var alarms = (GenericAlarmStatusMask)BitConverter.ToUInt32(tagRO0.Data, GLOBAL_ALARMS_OFFSET);

                GenericAlarm = alarms;

                this.IsGlobalVAuxFault = alarms.HasFlag(GenericAlarmStatusMask.ErrMainsVoltage);
                this.IsGlobalTempPSFault = alarms.HasFlag(GenericAlarmStatusMask.ErrTempTransformer);
                this.IsGlobalFanFault = alarms.HasFlag(GenericAlarmStatusMask.ErrFan);
                this.IsGlobalOverTempFault = alarms.HasFlag(GenericAlarmStatusMask.ErrOverTempHs);

                this.TempHs = BitConverter.ToSingle(tagRO0.Data, TEMP_HS_OFFSET);
                this.TempTrasf1 = BitConverter.ToSingle(tagRO0.Data, TEMP_TRASF1_OFFSET);
                this.TempTrasf2 = BitConverter.ToSingle(tagRO0.Data, TEMP_TRASF2_OFFSET);
                this.TempCh12 = BitConverter.ToSingle(tagRO0.Data, TEMP_CH12_OFFSET);
                this.TempCh34 = BitConverter.ToSingle(tagRO0.Data, TEMP_CH34_OFFSET);
                this.TempMCU = BitConverter.ToSingle(tagRO0.Data, TEMP_MCU_OFFSET);
                this.VMains_pk = BitConverter.ToSingle(tagRO0.Data, VMAINS_PK_OFFSET);
                this.VMainsAux_pk = BitConverter.ToSingle(tagRO0.Data, VMAINS_AUX_PK_OFFSET);
                this.FanPwmDuty = BitConverter.ToSingle(tagRO0.Data, FAN_PWM_DUTY_OFFSET);
                this.GainSettings = BitConverter.ToSingle(tagRO0.Data, GAIN_SETTINGS_OFFSET);
                this.Ch1MasterSettingStatus = BitConverter.ToBoolean(tagRO0.Data, CH1_MASTER_SETTING_STATUS_OFFSET);
                this.ModeTwoOhmSettingStatus = BitConverter.ToBoolean(tagRO0.Data, MODE_2OHM_SETTING_STATUS_OFFSET);
                this.BreakerSaveSettingStatus = BitConverter.ToBoolean(tagRO0.Data, BREAKER_SAVE_SETTING_STATUS_OFFSET);
                this.EnergySaveSettingStatus = BitConverter.ToBoolean(tagRO0.Data, ENERGY_SAVE_SETTING_STATUS_OFFSET);
                // ToChar reads bytes 44–45, and that 16-bit value is cast to MainsStatus.
                this.MainsSettingStatus = (MainsStatus)BitConverter.ToChar(tagRO0.Data, MAINS_SETTING_STATUS_OFFSET);
                // MCUFanCurrent is optional: it stays null when the block ends at or before byte
                // 52.
                if (tagRO0.Data.Length > MCU_FAN_CURRENT_OFFSET)
                {
                    this.MCUFanCurrent = BitConverter.ToSingle(tagRO0.Data, MCU_FAN_CURRENT_OFFSET);
                }

                return true;
            }

            return false;
        }

        return false;
    }

    #endregion Protected Methods
}

#endregion Public Classes
