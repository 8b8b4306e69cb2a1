/*
 * Declares a constant and nested enums that give protocol values their names. These cover one-byte
 * codes for channel, crossover, limiter, parametric-filter, pressure and speaker settings, and
 * indexes for filter channels, limiters and channel spares. They also cover spare-area positions
 * and the value sets for enable flags, channel mode, phase and filter types. Several enums add
 * extra names for existing values, and a member with no explicit value takes the previous value
 * plus one.
 */
using System;

namespace IPALCommon.ProtocolData
{
    public class IPALParameters
    {
        /// <summary>
        /// Ten characters long, matching the size IPALSpareAreaSizes gives SpareAreaValidation.
        /// </summary>
        public const string SPARE_AREA_HEADER = "NORLETOR_0";

        public enum AllParametersType : byte
        {
            Channel = 0,
            Limiter = 3,
            Equalizer = 4,
            // DalroVio.Audio.Models.Ipal's IPAL channel (values not given by the sources).
            Channel_2,
            /// <summary>
            /// Counting on from Equalizer = 4, Channel_2 is 5 and Channel_1 is 6.
            /// </summary>
            Channel_1
        }

        /// <summary>
        /// The codes run in steps of one from 0x80 to 0x8C, while Spare sits apart at 0xBF.
        /// </summary>
        public enum Channel : byte
        {
            PhaseReversed = 0x80,
            Delay = 0x81,
            EnergySaveThreshold = 0x82,
            EnergySaveActivationTime = 0x83,
            OverCurrentProtectionThreshold = 0x84,
            InternalGain = 0x85,
            Mode = 0x86,
            SafeMode = 0x87,
            SafeModePowerLimiterSet = 0x88,
            Rp = 0x89,
            GateHoldTime = 0x8A,
            GateThreshold = 0x8B,
            GateAttenuation = 0x8C,
            Spare = 0xBF
        }


        public enum CrossOverFilter : byte
        {
            Enabled = 0x40,
            Align = 0x41,
            Slope = 0x42,
            Frequency = 0x43
        }

        public enum FilterChannels : byte
        {
            Channel1 = 0,
            Channel2 = 1,
            // DalroVio.Audio.Models.Ipal's IPAL filters' names for the first filter channel.
            CHANNEL_A = Channel1,
            /// <summary>
            /// All three names share the value 0, so Enum.ToString on that value is not guaranteed
            /// to return Channel1.
            /// </summary>
            Filter1 = Channel1
        }

        public enum Limiter : byte
        {
            Enabled = 0xC0,
            Threshold = 0xC1,
            Spare = 0xC2,
            Gain = 0xC3,
            AttackTime = 0xC4,
            DecayTime = 0xC5
        }

        public enum LimiterIndex : byte
        {
            CurrentLimiter = 0,
            PowerLimiter = 1,
            CurrentClamp = 2,
            ClipLimiter = 3,
            ThermalLimiter = 4,
            ExcursionLimiter = 5,
            RmsVoltageLimiter = 6,
            PeakVoltageLimiter = 7
        }

        public enum ParametricFilter : byte
        {
            Enabled = 0x00,
            Type = 0x01,
            Frequency = 0x02,
            Q = 0x03,
            Gain = 0x04,
            Slope = 0x05
        }

        public enum Pressure : byte
        {
            ImpedanceCtrlBandwidth = 0x90,
            ImpedanceCtrlAddedRe = 0x91,
            PressureCtrlBandwidth = 0x92,
            PressureCtrlSlope = 0x93,
            PressureCtrlGain = 0x94,
        }

        /// <summary>
        /// Codes 0x95–0xA1 follow the BaseSpeakerParams property order. PhysicalSpeaker repeats the
        /// same names at 0xA2–0xAE, thirteen higher.
        /// </summary>
        public enum VirtualSpeaker : byte
        {
            SoundSpeed = 0x95,
            RoMedium = 0x96,
            SPL = 0x97,
            Re = 0x98,
            Sd = 0x99,
            RefEff = 0x9A,
            EmCMS = 0x9B,
            EmMMS = 0x9C,
            EmRMS = 0x9D,
            EmBL = 0x9E,
            ElCMES = 0x9F,
            ElLCES = 0xA0,
            ElRe = 0xA1
        }

        public enum PhysicalSpeaker : byte
        {
            SoundSpeed = 0xA2,
            RoMedium = 0xA3,
            SPL = 0xA4,
            Re = 0xA5,
            Sd = 0xA6,
            RefEff = 0xA7,
            EmCMS = 0xA8,
            EmMMS = 0xA9,
            EmRMS = 0xAA,
            EmBL = 0xAB,
            ElCMES = 0xAC,
            ElLCES = 0xAD,
            ElRe = 0xAE
        }

        /// <summary>
        /// Each value plus its IPALSpareAreaSizes size equals the next member's value, as in
        /// AmplifierName 10 + 80 = 90 = LockingPassword. The regions therefore sit back to back
        /// from 0 up to 212.
        /// </summary>
        public enum SpareArea : short
        {
            SpareAreaValidation = 0,
            AmplifierName = 10,
            LockingPassword = 90,
            CurrentPresetName = 130,
            PresetModified = 210,
            DisableDpcWarinings = 211
        }

        public enum ChannelReversedType : byte
        {
            NotReversed = 0x00,
            Reversed = 0x01,
            // DalroVio.Audio.Models.Ipal's IPAL channel's names.
            Normal = NotReversed,
            Reverse = Reversed
        }

        public enum EnableDisableType : byte
        {
            Disabled = 0x00,
            Enabled = 0x01,
            // DalroVio.Audio.Models.Ipal's IPAL blocks' names.
            Disable = Disabled,
            Enable = Enabled,
            DISABLE = Disabled,
            ENABLE = Enabled
        }

        public enum ChannelModeType : byte
        {
            Pressure = 0x00,
            Speaker = 0x01,
            // DalroVio.Audio.Models.Ipal's IPAL channel's name for the non-speaker mode.
            Power = Pressure
        }

        /// <summary>
        /// Stored as ushort, but the cast helpers in ByteArrayToDataMap and DataToByteArrayMap
        /// carry only one byte of it.
        /// </summary>
        public enum CrossOverFilterType : ushort
        {
            Butterworth = 0x0000,
            Bessel = 0x0001,
            LinkwitzRiley = 0x0002,
            FIR = 0x0003,
            FIRPlus = 0x0004,
            // DalroVio.Audio.Models.Ipal's IPAL crossover: LinkWitz is LinkwitzRiley; Chebycev and Gaussian (values not given by the sources).
            LinkWitz = LinkwitzRiley,
            Chebycev,
            /// <summary>
            /// Counting on from LinkWitz = 2, Chebycev is 3 and Gaussian is 4, the same values as
            /// FIR and FIRPlus, so a value of 3 compares equal to both.
            /// </summary>
            Gaussian
        }

        public enum ParametricFilterType : ushort
        {
            Peaking = 0x0000,
            LowShelving = 0x000B,
            HighShelving = 0x000C,
            LowPass = 0x000D,
            HighPass = 0x000E,
            BandPass = 0x000F,
            BandStop = 0x0010,
            AllPass = 0x0011,
            // DalroVio.Audio.Models.Ipal's IPAL parametric filter: PEAK is Peaking; the CO types (values not given by the sources).
            PEAK = Peaking,
            /// <summary>
            /// AllPass + 1 is 0x12, so the members after it run from 0x13 (CO1) to 0x18 (CO16).
            /// </summary>
            CO8 = AllPass + 1,
            CO1,
            CO2,
            CO3,
            CO4,
            CO512,
            CO16
        }

        public enum ChannelSpareIndex : byte
        {
            Spare0 = 0x00,
            Spare1 = 0x01,
            Spare2 = 0x02,
            Spare3 = 0x03,
            Spare4 = 0x04,
            Spare5 = 0x05,
            Spare6 = 0x06,
            Spare7 = 0x07,
            Spare8 = 0x08
        }

        public enum TransferFirmwareStep : byte
        {
            TransferBlock = 0x00,
            TransferEnd = 0x01
        }
    }
}
