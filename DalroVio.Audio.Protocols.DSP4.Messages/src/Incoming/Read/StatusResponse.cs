/*
 * Decodes a device status read reply into flags, counts, measurements and GPS data. DecodePayload
 * reads fixed positions in the first collection's Data. These are bit-packed flags in bytes 0, 1
 * and 6, single bytes at 2 to 5, 16-bit values from 16 to 25, and 32-bit values from 32 onward,
 * ending with the float at 64, so Data needs at least 68 bytes.
 */
using System;
using System.Collections;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.ParameterClasses;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read;

public class StatusResponse : BaseIncomingMessage, IStatusParameters
{
    public bool Ready { get; set; }

    public byte PresetNumber { get; set; }

    public bool PresetModified { get; set; }

    public bool ProtectionCh1 { get; set; }

    public bool ProtectionCh2 { get; set; }

    public bool ProtectionCh3 { get; set; }

    public bool ProtectionCh4 { get; set; }

    public ushort TemperatureCh1Ch2 { get; set; }

    public ushort TemperatureCh3Ch4 { get; set; }

    public double XAxisAccelerometers { get; set; }

    public double YAxisAccelerometers { get; set; }

    public double ZAxisAccelerometers { get; set; }

    public short V12Positive { get; set; }

    public short V12Negative { get; set; }

    public short V5Positive { get; set; }

    public double GpsLatitude { get; set; }

    public double GpsLongitude { get; set; }

    public double GpsAltitude { get; set; }

    public GpsFixStatusEnum GpsFixStatus { get; set; }

    public double GpsPdop { get; set; }

    public KeyPressedEnum KeyPressed { get; set; }

    public double ExternalInputGain { get; set; }

    public short VExt { get; set; }

    public CurrentInputPlayingEnum CurrentInputPlaying { get; set; }

    public string LocalTime { get; set; }

    public double DspLoad { get; set; }
    public double DspLoadPeak { get; set; }

    public bool SignalPresence { get; set; }

    public bool AnalogSignalPresence { get; set; }

    public bool DigitalLeftSignalPresence { get; set; }

    public bool DigitalRightSignalPresence { get; set; }

    public StatusResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            Ready = IsBitSet(parameters.Data[0], 0);
            // IsBitSet counts bits from the least significant end, so a Data[1] of 0x05 turns on
            // only ProtectionCh1 and ProtectionCh3.
            ProtectionCh1 = IsBitSet(parameters.Data[1], 0);
            ProtectionCh2 = IsBitSet(parameters.Data[1], 1);
            ProtectionCh3 = IsBitSet(parameters.Data[1], 2);
            ProtectionCh4 = IsBitSet(parameters.Data[1], 3);
            PresetNumber = parameters.Data[2];
            PresetModified = BitConverter.ToBoolean(parameters.Data, 3);

            // These casts do not check their values, so a byte with no matching enum member is
            // kept as that number.
            KeyPressed = (KeyPressedEnum)parameters.Data[4];
            CurrentInputPlaying = (CurrentInputPlayingEnum)parameters.Data[5];

            SignalPresence = IsBitSet(parameters.Data[6], 0);
            AnalogSignalPresence = IsBitSet(parameters.Data[6], 1);
            DigitalLeftSignalPresence = IsBitSet(parameters.Data[6], 2);
            DigitalRightSignalPresence = IsBitSet(parameters.Data[6], 3);

            // The 16-bit fields are read in the machine's byte order and passed on without
            // scaling.
            TemperatureCh1Ch2 = BitConverter.ToUInt16(parameters.Data, 16);
            TemperatureCh3Ch4 = BitConverter.ToUInt16(parameters.Data, 18);
            V12Positive = BitConverter.ToInt16(parameters.Data, 20);
            V12Negative = BitConverter.ToInt16(parameters.Data, 22);
            VExt = BitConverter.ToInt16(parameters.Data, 24);

            var ShotExtIngGain = BitConverter.ToSingle(parameters.Data, 32);
            // The linear float is converted to decibels with 20 times log10, so 1.0 gives 0 and
            // 0.1 gives -20. An exact zero is mapped to -40 instead of negative infinity.
            ExternalInputGain = ShotExtIngGain == 0 ? -40 : 20 * Math.Log10(ShotExtIngGain);

            // Latitude and longitude arrive as integers scaled by ten million, so 123456789
            // becomes 12.3456789. Altitude is taken as the raw integer.
            GpsLatitude = BitConverter.ToInt32(parameters.Data, 36) / 10000000.0;
            GpsLongitude = BitConverter.ToInt32(parameters.Data, 40) / 10000000.0;
            GpsAltitude = BitConverter.ToInt32(parameters.Data, 44);
            GpsFixStatus = (GpsFixStatusEnum)parameters.Data[48];
            GpsPdop = BitConverter.ToSingle(parameters.Data, 52);
            DspLoad = BitConverter.ToSingle(parameters.Data, 60);
            DspLoadPeak = BitConverter.ToSingle(parameters.Data, 64);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds a BitArray from the byte, whose index 0 is its lowest bit; an nPos above 7 throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private bool IsBitSet(byte b, byte nPos)
    {
        BitArray bitArray = new BitArray(new[] { b });
        return bitArray[nPos];
    }
}
