/*
 * Holds the RCP framing constants and one-byte message identifiers, then the decoders for incoming
 * K-series replies, including the KFRONT, KDSP and KAESOP forwarded-command replies. Every decoder
 * follows one chain. Its decode override first calls the base version, which reports in
 * decodedCount how many bytes it consumed. The override then advances offset, shrinks count by
 * that amount, checks that enough input remains, reads its own fields and adds what it consumed to
 * decodedCount. A false return at any level means the input was too short or unrecognised, and
 * fields already read keep their values. GetPayloadString appends each level's fields to the base
 * text, and OnInitialize allocates the arrays and collections that decoding writes into, so it
 * must run before decoding.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;

using DalroVio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Common.KFRONT;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Network.Protocols.RCP
{
    /// <summary>
    /// Protocol-wide byte and size constants shared by the message classes; UNKNOWN is the text
    /// that several payload-string methods below append when the object they would encode was never
    /// assigned.
    /// </summary>
    public static class Constants
    {
        public const byte STX = 0x2;
        public const byte ETX = 0x3;
        public const byte ESCAPE = 0x1B;
        public const byte ESCAPEOFF = 0x40;
        public const byte START_DEBUG = 0x7B;
        public const byte END_DEBUG = 0x7D;
        public const int STX_BYTE_SIZE = 1;
        public const int ETX_BYTE_SIZE = 1;
        public const string UNKNOWN = "UNKNOWN";
    }

    /// <summary>
    /// One-byte message identifiers, each the ASCII code of a single character; case matters, so
    /// 'z' and 'Z', 'd' and 'D', and 'i' and 'I' identify different messages.
    /// </summary>
    public static class MessagesIdentifiers
    {
        public const byte GET_STATUS = (byte)'S';
        public const byte GET_INFORMATION = (byte)'I';
        public const byte FORWARD_COMMAND = (byte)'x';
        public const byte PING = (byte)'?';
        public const byte GET_METERS = (byte)'L';
        public const byte GET_VOLTAGES = (byte)'T';
        public const byte SET_GROUPS = (byte)'z';
        public const byte SET_ROUTING = (byte)'Z';
        public const byte SET_PARAMETERS = (byte)'K';
        public const byte SET_DEVICE_ONOFF = (byte)'p';
        public const byte SET_CHANNEL_ONOFF = (byte)'c';
        public const byte RESET_CHANNELS = (byte)'r';
        public const byte SET_CHANNEL_MUTE = (byte)'m';
        public const byte SET_CHANNEL_OUTPUT_ATTENUATION = (byte)'v';
        public const byte SET_CHANNELS_OUTPUT_ATTENUATION = (byte)'w';
        public const byte SET_MODULE_TEMPERATURE_LED = (byte)'l';
        public const byte SET_MODULE_TEMPERATURE_TEST = (byte)'t';
        public const byte GET_WAVE_SAMPLES_QD = (byte)'d';
        public const byte GET_WAVE_SAMPLES_K = (byte)'D';
        public const byte SET_DEFAULT_VALUES = (byte)'e';
        /// <summary>
        /// The Obsolete attribute makes any reference to SET_DEVICE_SERIAL produce a compiler
        /// warning carrying this text.
        /// </summary>
        [Obsolete("The message identified by this value has been disabled")]
        public const byte SET_DEVICE_SERIAL = (byte)'s';
        public const byte SET_BROWNOUT_DETECTION = (byte)'b';
        public const byte SET_VMAINS_LOW = (byte)'o';
        public const byte SET_VMAINS_HIGH = (byte)'h';
        public const byte SET_INFORMATION = (byte)'i';
        public const byte RESET_EEPROM = (byte)'f';
        public const byte GET_TURNON_COUNT = (byte)'A';
        public const byte GET_PROTECTIONS_COUNT = (byte)'P';
        public const byte GET_WORKING_TIME = (byte)'N';
        public const byte GET_LAST_EVENT = (byte)'U';
        public const byte GET_EVENT = (byte)'E';
        public const byte GET_AVERAGE_TEMPERATURE = (byte)'B';
        public const byte RCP_COMMAND = (byte)'J';
    }
}

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries
{
    /// <summary>
    /// Decodes a wave-sample reply: an overflow flag followed by 800 sample bytes, all as hex
    /// ASCII, placed after whatever the base class consumes.
    /// </summary>
    public sealed class GetWaveSamplesResponse : BaseKSeriesResponse
    {
        #region Private Fields
        /// <summary>
        /// Fixed 800-entry buffer allocated in OnInitialize and filled in place by DecodePayload;
        /// Samples exposes it through AsReadOnly.
        /// </summary>
        private byte[] m_Samples;
        #endregion

        #region Public Properties
        public ReadOnlyCollection<byte> Samples => m_Samples.AsReadOnly();

        public bool Overflow { get; private set; }
        #endregion

        public GetWaveSamplesResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        /// <summary>
        /// Allocation must happen before DecodePayload, which writes into m_Samples by index and
        /// would throw on a null array.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_Samples = new byte[800];
        }

        /// <summary>
        /// Lets the base class decode its part first, then moves offset and count past it so the
        /// reads below start at this message's own payload; decodedCount ends as the base count
        /// plus what is read here.
        /// </summary>
        protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodePayload(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                // 1602 equals 801 two-character hex values, the flag plus 800 samples; shorter
                // input fails without touching the fields.
                if(count >= 1602)
                {
                    var start = offset;

                    byte overflow;
                    offset += Utilities.ReadHexASCII(buffer, offset, out overflow);

                    // Any nonzero flag byte counts as overflow, not just 1.
                    Overflow = overflow != 0x00;

                    for(int i = 0; i < 800; i++)
                    {
                        offset += Utilities.ReadHexASCII(buffer, offset, out m_Samples[i]);
                    }

                    // Adding the distance moved keeps decodedCount equal to what the ReadHexASCII
                    // calls reported consuming.
                    decodedCount += offset - start;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Appends each sample's hex string to the base text, in the order the samples were
        /// decoded.
        /// </summary>
        protected override string GetPayloadString()
        {
            var wave = "";

            foreach(var sample in m_Samples)
            {
                wave += sample.ToHexString();
            }

            return base.GetPayloadString() + wave;
        }
    }

    /// <summary>
    /// Decodes a working-time counter sent as six hex-ASCII characters holding a whole number of
    /// minutes.
    /// </summary>
    public sealed class GetWorkingTimeResponse : BaseKSeriesResponse
    {
        #region Private Fields
        private TimeSpan m_WorkingTime;
        #endregion

        #region Public Properties
        public TimeSpan WorkingTime => m_WorkingTime;
        #endregion

        public GetWorkingTimeResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodePayload(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                if(count >= 6)
                {
                    int time;
                    var start = offset;

                    // The explicit length 6 reads a six-character hex field into an int; for
                    // example 0x0005A0 is 1440, which the next statement turns into a one-day
                    // TimeSpan.
                    offset += Utilities.ReadHexASCII(buffer, offset, 6, out time);

                    m_WorkingTime = TimeSpan.FromMinutes(time);
                    decodedCount += offset - start;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Converts back to whole minutes padded to six hex digits, the inverse of the decode;
        /// TotalMinutes is whole here because the value came from an int count of minutes.
        /// </summary>
        protected override string GetPayloadString() =>
            base.GetPayloadString() + ((int)m_WorkingTime.TotalMinutes).ToHexString(6);
    }

    /// <summary>
    /// Decodes twelve one-byte readings sent as hex ASCII: six supply readings, two
    /// positive/negative bus pairs, a status bit field and a temperature LED state.
    /// </summary>
    public sealed class GetVoltagesStatusResponse : BaseKSeriesResponse
    {
        #region Private Fields

        private byte m_Auxiliary5Voltages;
        private byte m_ExternalVoltage;
        private byte m_MainsCurrent;
        private byte m_MainsVoltage;
        private byte m_NegativeAuxiliaryVoltage;
        /// <summary>
        /// Two-entry arrays allocated in OnInitialize and indexed by bus; the payload interleaves
        /// them as positive 0, negative 0, positive 1, negative 1.
        /// </summary>
        private byte[] m_NegativeBusVoltages;
        private byte m_PositiveAuxiliaryVoltage;
        private byte[] m_PositiveBusVoltages;
        /// <summary>
        /// Bit field read by the Is...Ok properties, each testing one mask: 0x01 clock, 0x02 VAux,
        /// 0x04 IGBT, 0x08 boost; a status of 0x05, for example, sets the clock and IGBT bits.
        /// </summary>
        private byte m_Status;
        private byte m_TemperatureLed;

        #endregion

        #region Public Properties

        public byte PositiveAuxiliaryVoltage => m_PositiveAuxiliaryVoltage;

        public byte NegativeAuxiliaryVoltage => m_NegativeAuxiliaryVoltage;

        public byte Auxiliary5Voltages => m_Auxiliary5Voltages;

        public byte MainsVoltage => m_MainsVoltage;

        public byte MainsCurrent => m_MainsCurrent;

        public byte ExternalVoltage => m_ExternalVoltage;

        public ReadOnlyCollection<byte> PositiveBusVoltages => m_PositiveBusVoltages.AsReadOnly();

        public ReadOnlyCollection<byte> NegativeBusVoltages => m_NegativeBusVoltages.AsReadOnly();

        public bool IsClockOk => Utilities.ConvertToBoolean(m_Status, 0x01);

        public bool IsVAuxOk => Utilities.ConvertToBoolean(m_Status, 0x02);

        public bool IsIGBTOk => Utilities.ConvertToBoolean(m_Status, 0x04);

        public bool IsBoostOk => Utilities.ConvertToBoolean(m_Status, 0x08);

        /// <summary>
        /// The raw byte is cast straight to LedStatus, so a value with no matching member still
        /// yields an enum value rather than an error.
        /// </summary>
        public LedStatus TemperatureLed => (LedStatus)m_TemperatureLed;
        #endregion

        public GetVoltagesStatusResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_PositiveBusVoltages = new byte[2];
            m_NegativeBusVoltages = new byte[2];
        }

        protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodePayload(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                // 24 characters matches the twelve fields read below at two hex characters each.
                if(count >= 24)
                {
                    var start = offset;

                    // This read order must match GetPayloadString, which writes the same twelve
                    // fields in the same sequence.
                    offset += Utilities.ReadHexASCII(buffer, offset, out m_PositiveAuxiliaryVoltage);
                    offset += Utilities.ReadHexASCII(buffer, offset, out m_NegativeAuxiliaryVoltage);
                    offset += Utilities.ReadHexASCII(buffer, offset, out m_Auxiliary5Voltages);
                    offset += Utilities.ReadHexASCII(buffer, offset, out m_MainsVoltage);
                    offset += Utilities.ReadHexASCII(buffer, offset, out m_MainsCurrent);
                    offset += Utilities.ReadHexASCII(buffer, offset, out m_ExternalVoltage);
                    offset += Utilities.ReadHexASCII(buffer, offset, out m_PositiveBusVoltages[0]);
                    offset += Utilities.ReadHexASCII(buffer, offset, out m_NegativeBusVoltages[0]);
                    offset += Utilities.ReadHexASCII(buffer, offset, out m_PositiveBusVoltages[1]);
                    offset += Utilities.ReadHexASCII(buffer, offset, out m_NegativeBusVoltages[1]);
                    offset += Utilities.ReadHexASCII(buffer, offset, out m_Status);
                    offset += Utilities.ReadHexASCII(buffer, offset, out m_TemperatureLed);

                    decodedCount += offset - start;

                    return true;
                }
            }

            return false;
        }

        protected override string GetPayloadString()
        {
            var voltages = "";

            voltages += m_PositiveAuxiliaryVoltage.ToHexString();
            voltages += m_NegativeAuxiliaryVoltage.ToHexString();
            voltages += m_Auxiliary5Voltages.ToHexString();
            voltages += m_MainsVoltage.ToHexString();
            voltages += m_MainsCurrent.ToHexString();
            voltages += m_ExternalVoltage.ToHexString();
            voltages += m_PositiveBusVoltages[0].ToHexString();
            voltages += m_NegativeBusVoltages[0].ToHexString();
            voltages += m_PositiveBusVoltages[1].ToHexString();
            voltages += m_NegativeBusVoltages[1].ToHexString();
            voltages += m_Status.ToHexString();
            voltages += m_TemperatureLed.ToHexString();

            return base.GetPayloadString() + voltages;
        }
    }
}

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KFRONT
{
    /// <summary>
    /// Base for KFRONT general-purpose replies: after the forwarded-command header it reads one raw
    /// byte naming the subcommand, which subclasses follow with their own fields.
    /// </summary>
    public abstract class GeneralPurposeCommandResponse : ForwardKFRONTCommandResponse
    {
        /// <summary>
        /// The priority is passed through unchanged; every concrete subclass here passes 6.
        /// </summary>
        protected GeneralPurposeCommandResponse(int priority, byte[] buffer, int offset, int count)
            : base(priority, buffer, offset, count) { }

        #region Public Properties

        /// <summary>
        /// Set only by DecodeInnerCommand; stays 0 when the reply is too short to carry it.
        /// </summary>
        public byte SubcommandId { get; private set; }

        /// <summary>
        /// Appends the subcommand byte's decimal value, so replies to different subcommands of the
        /// same forwarded command get distinct reference strings; subcommand 'N' (78), for example,
        /// adds "78".
        /// </summary>
        public override string ReferenceId => base.ReferenceId + SubcommandId.ToString();
        #endregion

        protected override bool DecodeInnerCommand(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodeInnerCommand(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                // The subcommand id is a single raw byte, not hex ASCII, so one byte of input is
                // enough.
                if(count >= 1)
                {
                    SubcommandId = buffer[offset];
                    decodedCount += 1;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The text form shows the id as its character followed by a '|' separator before subclass
        /// fields.
        /// </summary>
        protected override string GetPayloadString() => base.GetPayloadString() + (char)SubcommandId + "|";
    }

    /// <summary>
    /// KFRONT reply carrying only a result code: one raw byte cast to RequestResult, read directly
    /// after the forwarded-command header.
    /// </summary>
    public sealed class GenericCommandResponse : ForwardKFRONTCommandResponse
    {
        #region Public Properties

        public RequestResult Result { get; private set; }
        #endregion

        public GenericCommandResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        protected override bool DecodeInnerCommand(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodeInnerCommand(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                if(count >= 1)
                {
                    Result = (RequestResult)buffer[offset];
                    decodedCount += 1;

                    return true;
                }
            }

            return false;
        }

        protected override string GetPayloadString() => base.GetPayloadString() + ((byte)Result).ToHexString();
    }

    /// <summary>
    /// Same one-byte result as the KFRONT GenericCommandResponse, but read after the subcommand
    /// byte consumed by GeneralPurposeCommandResponse.
    /// </summary>
    public sealed class GenericSubcommandResponse : GeneralPurposeCommandResponse
    {
        #region Public Properties

        public RequestResult Result { get; private set; }
        #endregion

        public GenericSubcommandResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        protected override bool DecodeInnerCommand(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodeInnerCommand(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                if(count >= 1)
                {
                    Result = (RequestResult)buffer[offset];
                    decodedCount += 1;

                    return true;
                }
            }

            return false;
        }

        protected override string GetPayloadString() => base.GetPayloadString() + ((byte)Result).ToHexString();
    }

    /// <summary>
    /// Lock-status reply: three raw bytes after the subcommand, of which the first is skipped and
    /// the next two give the lock state and locked section size.
    /// </summary>
    public sealed class GetLockStatusSubcommandResponse : GeneralPurposeCommandResponse
    {
        #region Private Fields

        private byte m_LockState;
        private byte m_LockedSectionSize;

        #endregion

        #region Public Properties

        public byte LockState => m_LockState;

        public byte LockedSectionSize => m_LockedSectionSize;
        #endregion

        public GetLockStatusSubcommandResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        protected override bool DecodeInnerCommand(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodeInnerCommand(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                if(count >= 3)
                {
                    var start = offset;

                    // The first of the three bytes is stepped over without being stored;
                    // decodedCount still includes it, giving 3 in total.
                    offset += 1;

                    m_LockState = buffer[offset++];
                    m_LockedSectionSize = buffer[offset++];

                    decodedCount += offset - start;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Both values are shown as decimal numbers separated by '|', not as hex.
        /// </summary>
        protected override string GetPayloadString() => base.GetPayloadString() +
                              $"{m_LockState}|{m_LockedSectionSize}";
    }

    /// <summary>
    /// Nickname reply: a one-nibble shown flag followed by an ASCII nickname that takes the rest of
    /// the input.
    /// </summary>
    public sealed class GetNickameSubcommandResponse : GeneralPurposeCommandResponse
    {
        #region Private Fields

        private string m_Nickname;
        #endregion

        #region Public Properties

        public bool IsShown { get; private set; }

        public string Nickname => m_Nickname;
        #endregion

        public GetNickameSubcommandResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        protected override bool DecodeInnerCommand(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodeInnerCommand(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                // At least 21 bytes are required: one for the flag and at least twenty for the
                // name.
                if(count >= 21)
                {
                    var start = offset;

                    byte isShown;
                    offset += Utilities.ReadHexASCIINibble(buffer, offset, out isShown);

                    IsShown = isShown.ToBoolean();

                    // count - 1 is the input left after a one-character nibble, so the name
                    // consumes everything remaining rather than a fixed width; surrounding
                    // whitespace padding is stripped next.
                    offset += Utilities.ReadASCII(buffer, offset, count - 1, out m_Nickname);

                    m_Nickname = m_Nickname.Trim();

                    decodedCount += offset - start;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The flag is written as a single hex digit; a null or empty nickname shows as
        /// "&lt;empty&gt;".
        /// </summary>
        protected override string GetPayloadString() => base.GetPayloadString() +
                                                        IsShown.ToHexString(1) + '|' +
                                                        (string.IsNullOrEmpty(m_Nickname) ? "<empty>" : m_Nickname);
    }

    /// <summary>
    /// Preset-locking reply: a single hex nibble packs both the PresetLocking value and whether the
    /// lock also applies locally.
    /// </summary>
    public sealed class GetPresetLockingSubcommandResponse : GeneralPurposeCommandResponse
    {
        #region Private Fields

        private bool m_LocalLocked;
        private PresetLocking m_Locking;

        #endregion

        #region Public Properties

        public bool AffectsLocal => m_LocalLocked;

        public PresetLocking Locking => m_Locking;

        #endregion

        public GetPresetLockingSubcommandResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        protected override bool DecodeInnerCommand(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodeInnerCommand(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                if(count >= 1)
                {
                    var start = offset;

                    byte locking;
                    offset += Utilities.ReadHexASCIINibble(buffer, offset, out locking);

                    // Values 0 to 4 are plain locking modes, and 5 and above are the same modes
                    // with the local flag set, offset by 5. A nibble of 7, for example, gives
                    // AffectsLocal true and Locking 2, while 3 gives AffectsLocal false and
                    // Locking 3.
                    if(locking > 4)
                    {
                        locking -= 5;
                        m_LocalLocked = true;
                    }
                    else
                    {
                        m_LocalLocked = false;
                    }

                    m_Locking = (PresetLocking)locking;

                    decodedCount += offset - start;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reverses the decode by adding 5 back when the local flag is set, so Locking 2 with
        /// AffectsLocal true prints as the digit 7.
        /// </summary>
        protected override string GetPayloadString() => base.GetPayloadString() + ((byte)((int)m_Locking + (m_LocalLocked ? 5 : 0))).ToHexString(1);
    }

    /// <summary>
    /// Preset-name reply: a fixed 40-character ASCII name, optionally followed by one binary byte
    /// that sets IsCurrentPresetModified.
    /// </summary>
    public sealed class GetPresetNameSubcommandResponse : GeneralPurposeCommandResponse
    {
        #region Private Fields

        private string m_PresetName;
        #endregion

        #region Public Properties

        public string PresetName => m_PresetName;

        public bool IsCurrentPresetModified { get; private set; }
        #endregion

        public GetPresetNameSubcommandResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        protected override bool DecodeInnerCommand(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodeInnerCommand(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                if(count >= 40)
                {
                    var start = offset;

                    offset += Utilities.ReadASCII(buffer, offset, 40, out m_PresetName);

                    // A name whose first character is NUL is treated as no name at all, whatever
                    // follows it.
                    if(m_PresetName.IndexOf('\0') == 0)
                    {
                        m_PresetName = string.Empty;
                    }

                    m_PresetName = m_PresetName.Trim();

                    // The modified flag is optional; when only the 40 name characters are present
                    // it keeps its default of false and is not counted in decodedCount.
                    if(count >= 41)
                    {
                        byte isModified;

                        offset += Utilities.ReadBinary(buffer, offset, out isModified);

                        IsCurrentPresetModified = isModified.ToBoolean();
                    }

                    decodedCount += offset - start;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The flag is always appended as a hex byte, even when the reply did not carry it.
        /// </summary>
        protected override string GetPayloadString() => base.GetPayloadString() + m_PresetName + IsCurrentPresetModified.ToByte().ToHexString();
    }

    /// <summary>
    /// Preset-list reply: a hex-ASCII bitmap in which each set bit marks a preset id; the input
    /// length also decides which memory type the list describes.
    /// </summary>
    public sealed class GetPresetsListSubcommandResponse : GeneralPurposeCommandResponse
    {
        private const int EEPROM_PRESETS_LENGTH = 38;
        private const int SMARTCARD_PRESETS_LENGTH = 14;

        #region Private Fields
        private byte[] m_PresetIds;
        private MemoryTypeEnum m_MemoryType;
        #endregion

        #region Public Properties

        public ReadOnlyCollection<byte> PresetIds => m_PresetIds.AsReadOnly();

        public MemoryTypeEnum MemoryType => m_MemoryType;
        #endregion

        public GetPresetsListSubcommandResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        protected override bool DecodeInnerCommand(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodeInnerCommand(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                // Fewer than 14 characters fails; 14 to 37 are taken as a smartcard list and 38 or
                // more as an EEPROM list.
                if(count >= SMARTCARD_PRESETS_LENGTH)
                {
                    var start = offset;

                    if(count >= EEPROM_PRESETS_LENGTH)
                    {
                        m_MemoryType = MemoryTypeEnum.Eeprom;
                    }
                    else if(count >= SMARTCARD_PRESETS_LENGTH)
                    {
                        m_MemoryType = MemoryTypeEnum.Smartcard;
                    }

                    var ids = new List<byte>();

                    // Every remaining character pair is read as one bitmap byte, so the whole
                    // remaining input is consumed; 38 characters give 19 bytes covering ids 0 to
                    // 151, and 14 give 7 bytes covering 0 to 55.
                    var cycles = count / 2;

                    for(int i = 0; i < cycles; i++)
                    {
                        byte presets;

                        offset += Utilities.ReadHexASCII(buffer, offset, out presets);

                        byte bit = 0x01;

                        // Bit j of byte i maps to id 8*i + j, least significant bit first; a first
                        // byte of 0x05 adds ids 0 and 2, and a second byte of 0x80 adds id 15.
                        for(int j = 0; j < 8; j++)
                        {
                            if(Utilities.ConvertToBoolean(presets, (byte)(bit << j)))
                            {
                                ids.Add((byte)((8 * i) + j));
                            }
                        }
                    }

                    decodedCount += offset - start;

                    m_PresetIds = ids.ToArray();

                    return true;
                }
            }
            // Every failure path reaches this assignment, so PresetIds and GetPayloadString find
            // an empty array after a failed decode.
            m_PresetIds = new byte[0];      // To avoid null references

            return false;
        }

        /// <summary>
        /// Only the number of ids is shown, wrapped as LIST{n}, not the ids themselves.
        /// </summary>
        protected override string GetPayloadString() => base.GetPayloadString() + "LIST{" + m_PresetIds.Length + "}";
    }
}

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KDSP
{
    /// <summary>
    /// KDSP reply carrying only a one-byte result code after the forwarded-command header.
    /// </summary>
    public sealed class GenericCommandResponse : ForwardKDSPCommandResponse
    {
        #region Public Properties

        public RequestResult Result { get; private set; }
        #endregion

        public GenericCommandResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        protected override bool DecodeInnerCommand(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodeInnerCommand(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                if(count >= 1)
                {
                    Result = (RequestResult)buffer[offset];
                    decodedCount += 1;

                    return true;
                }
            }

            return false;
        }

        protected override string GetPayloadString() => base.GetPayloadString() + ((byte)Result).ToHexString();
    }

    /// <summary>
    /// Single-parameter reply: a 16-bit value encoded as four hex-ASCII characters.
    /// </summary>
    public sealed class GetParameterCommandResponse : ForwardKDSPCommandResponse
    {
        #region Private Fields

        private short m_Value;
        #endregion

        #region Public Properties

        public short Value => m_Value;
        #endregion

        public GetParameterCommandResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        protected override bool DecodeInnerCommand(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodeInnerCommand(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                if(count >= 4)
                {
                    // The reader's return value is ignored and decodedCount grows by a fixed 4,
                    // matching the length check above.
                    Utilities.ReadHexASCII(buffer, offset, out m_Value);
                    decodedCount += 4;

                    return true;
                }
            }

            return false;
        }

        protected override string GetPayloadString() => base.GetPayloadString() + m_Value.ToHexString();
    }

    /// <summary>
    /// Parameter-block reply whose first two bytes select the collection type: 0xFACE for channel
    /// parameters, 0xFADE for common ones.
    /// </summary>
    public sealed class GetParametersCommandResponse : ForwardKDSPCommandResponse
    {
        #region Private Fields

        private ParametersCollection m_Parameters;
        #endregion

        #region Public Properties

        public ParametersCollection Parameters => m_Parameters;

        /// <summary>
        /// Adds "_common" for a common collection and "_channel" otherwise, which includes the case
        /// where nothing was decoded and m_Parameters is null.
        /// </summary>
        public override string ReferenceId => base.ReferenceId + (m_Parameters is DalroVio.Audio.Common.KDSP.CommonParametersCollection ? "_common" : "_channel");
        #endregion

        public GetParametersCommandResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        protected override bool DecodeInnerCommand(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodeInnerCommand(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                if(count >= 2)
                {
                    ushort id;
                    // The marker is read without advancing offset, so the chosen collection's
                    // Decode is handed the input from the marker onward, and only its reported
                    // count cc is added.
                    Utilities.ReadBinary(buffer, offset, out id);

                    if(id == 0xFACE)    //Channel
                    {
                        m_Parameters = new DalroVio.Audio.Common.KDSP.ChannelParametersCollection();

                        if(m_Parameters.Decode(buffer, offset, count, out var cc))
                        {
                            decodedCount += cc;

                            return true;
                        }
                    }
                    else if(id == 0xFADE)   //Common
                    {
                        m_Parameters = new DalroVio.Audio.Common.KDSP.CommonParametersCollection();

                        if(m_Parameters.Decode(buffer, offset, count, out var cc))
                        {
                            decodedCount += cc;

                            return true;
                        }
                    }
                    else
                    {
                        // Any other marker fails; a collection whose own Decode fails also ends in
                        // false, though m_Parameters stays set to that collection.
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Re-encodes the collection to hex through its own Encode, or appends UNKNOWN when
        /// m_Parameters was never assigned.
        /// </summary>
        protected override string GetPayloadString()
        {
            if(m_Parameters != null)
            {
                byte[] encoded = m_Parameters.Encode();

                return base.GetPayloadString() + encoded.ToHexString();
            }

            return base.GetPayloadString() + Constants.UNKNOWN;
        }
    }
}

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KAESOP
{
    /// <summary>
    /// KAESOP reply carrying only a one-byte result code after the forwarded-command header.
    /// </summary>
    public sealed class GenericCommandResponse : ForwardKAESOPCommandResponse
    {
        #region Private Fields

        private RequestResult m_Result;
        #endregion

        #region Public Properties

        public RequestResult Result => m_Result;
        #endregion

        public GenericCommandResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        protected override bool DecodeInnerCommand(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodeInnerCommand(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                if(count >= 1)
                {
                    m_Result = (RequestResult)buffer[offset];
                    decodedCount += 1;

                    return true;
                }
            }

            return false;
        }

        protected override string GetPayloadString() => base.GetPayloadString() + ((byte)m_Result).ToHexString();
    }

    /// <summary>
    /// Base for KAESOP service replies: reads one raw subcommand byte after the forwarded-command
    /// header, like the KFRONT GeneralPurposeCommandResponse but without adding it to ReferenceId.
    /// </summary>
    public abstract class ServiceCommandResponse : ForwardKAESOPCommandResponse
    {

        protected ServiceCommandResponse(int priority, byte[] buffer, int offset, int count)
            : base(priority, buffer, offset, count) { }

        #region Private Fields

        private byte m_SubcommandId;
        #endregion

        #region Public Properties

        public byte SubcommandId => m_SubcommandId;
        #endregion

        protected override bool DecodeInnerCommand(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodeInnerCommand(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                if(count >= 1)
                {
                    m_SubcommandId = buffer[offset];
                    decodedCount += 1;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shows the subcommand as a character followed by '|' before the subclass fields.
        /// </summary>
        protected override string GetPayloadString() => base.GetPayloadString() + (char)m_SubcommandId + "|";
    }

    /// <summary>
    /// Result byte read after the service subcommand byte.
    /// </summary>
    public sealed class GenericSubcommandResponse : ServiceCommandResponse
    {
        #region Public Properties

        public RequestResult Result { get; private set; }
        #endregion
        public GenericSubcommandResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        protected override bool DecodeInnerCommand(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if(base.DecodeInnerCommand(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                if(count >= 1)
                {
                    Result = (RequestResult)buffer[offset];
                    decodedCount += 1;

                    return true;
                }
            }

            return false;
        }

        protected override string GetPayloadString() => base.GetPayloadString() + ((byte)Result).ToHexString();
    }

    /// <summary>
    /// KAESOP parameter block, decoded entirely by KAESOPParametersCollection.
    /// </summary>
    public sealed class GetParametersCommandResponse : ForwardKAESOPCommandResponse
    {
        #region Public Properties

        public KAESOPParametersCollection Parameters { get; private set; }
        #endregion
        public GetParametersCommandResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        /// <summary>
        /// Creating the collection here lets DecodeInnerCommand call Parameters.Decode without a
        /// null check.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            Parameters = new KAESOPParametersCollection();
        }

        protected override bool DecodeInnerCommand(byte[] buffer, int offset, int count, out int decodedCount)
        {
            bool ok = false;

            if(base.DecodeInnerCommand(buffer, offset, count, out decodedCount))
            {
                offset += decodedCount;
                count -= decodedCount;

                // cc is added to decodedCount whether or not Decode succeeds; the method returns
                // Decode's own result, or false if the base decode fails.
                ok = Parameters.Decode(buffer, offset, count, out int cc);
                decodedCount += cc;
            }

            return ok;
        }

        protected override string GetPayloadString()
        {
            if(Parameters != null)
            {
                // The lambda turns each encoded byte into hex, and empty strings are passed for
                // the other three arguments of ToSequenceString.
                return base.GetPayloadString() + Parameters.Encode().ToSequenceString(string.Empty, string.Empty, string.Empty, x => x.ToHexString());
            }

            return base.GetPayloadString() + Constants.UNKNOWN;
        }
    }

    /// <summary>
    /// Builds the text form of a KAESOP status by writing m_Status field by field into a byte
    /// stream and hex-encoding the result.
    /// </summary>
    public sealed class GetStatusSubcommandResponse : ServiceCommandResponse
    {
        private const int AES3_PORTS_COUNT = 3;
        private const int RJ45_PORTS_COUNT = 4;
        #region Private Fields

        private KAESOPStatus m_Status;
        #endregion

        #region Public Properties

        public KAESOPStatus Status => m_Status;
        #endregion

        public GetStatusSubcommandResponse(byte[] buffer, int offset, int count)
            : base(6, buffer, offset, count) { }

        protected override string GetPayloadString()
        {
            if(m_Status != null)
            {
                using(var stream = new System.IO.MemoryStream())
                {
                    // Packs three values into one byte: AES3Decoder1 in the low bits, AES3Decoder2
                    // shifted left 2 and DAC shifted left 4, since shifts bind tighter than |;
                    // values 1, 2 and 1 give 0x01 | 0x08 | 0x10 = 0x19.
                    var decodersBits = (byte)((byte)m_Status.AES3Decoder1 | (byte)m_Status.AES3Decoder2 << 2 | (byte)m_Status.DAC << 4);

                    stream.Write(decodersBits);

                    // Each address contributes its raw bytes, in the order IP, subnet mask,
                    // gateway, MAC.
                    var ip = m_Status.IPAddress.GetAddressBytes();

                    stream.Write(ip, 0, ip.Length);

                    var subnetMask = m_Status.SubnetMask.GetAddressBytes();

                    stream.Write(subnetMask, 0, subnetMask.Length);

                    var gateway = m_Status.Gateway.GetAddressBytes();

                    stream.Write(gateway, 0, gateway.Length);

                    var macAddress = m_Status.MacAddress.GetAddressBytes();

                    stream.Write(macAddress, 0, macAddress.Length);

                    // Exactly three AES3 stream entries are written, so AES3StreamStatuses must
                    // hold at least three. Each entry adds error, check and direction-change
                    // counts, the direction and signal-present flag as bytes, then the frequency.
                    for(int i = 0; i < AES3_PORTS_COUNT; i++)
                    {
                        var streamStatus = m_Status.AES3StreamStatuses[i];

                        stream.Write(streamStatus.Errors);
                        stream.Write(streamStatus.Checks);
                        stream.Write(streamStatus.DirectionChanges);
                        stream.Write((byte)streamStatus.Direction);
                        stream.Write(streamStatus.IsSignalPresent.ToByte());
                        stream.Write(streamStatus.StreamFrequency);
                    }

                    // The whole stream is hex-encoded once and appended after the base text; a
                    // null m_Status gives UNKNOWN instead.
                    return base.GetPayloadString() + stream.ToArray().ToHexString();
                }
            }

            return base.GetPayloadString() + Constants.UNKNOWN;
        }
    }
}
