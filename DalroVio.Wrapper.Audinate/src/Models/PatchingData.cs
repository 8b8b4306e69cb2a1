/*
 * Holds the values needed to patch one channel: the channel name, the device name and optional raw
 * stream parameters. These parameters are the transmit channel count, sample rate, IP, port, media
 * clock offset and encoding. All properties are settable, and value equality comes from the record
 * struct.
 */
namespace DalroVio.Wrapper.Audinate.Models;

public record struct PatchingData
{
    #region Constructors and Members

    public PatchingData(string Channel, string Device, RawPatchingData? RawData = null)
    {
        this.Channel = Channel;
        this.Device = Device;
        this.RawData = RawData;
    }

    public string Channel { get; set; }

    public string Device { get; set; }

    public RawPatchingData? RawData { get; set; }

    public readonly void Deconstruct(out string Channel, out string Device, out RawPatchingData? RawData)
    {
        Channel = this.Channel;
        Device = this.Device;
        RawData = this.RawData;
    }

    /// <summary>
    /// Both strings are empty and there is no raw data, so record equality lets callers compare a
    /// result against None.
    /// </summary>
    public static readonly PatchingData None = new(string.Empty, string.Empty, null);

    #endregion
}

public record struct RawPatchingData
{
    #region Constructors and Members

    public RawPatchingData(uint NumTx, uint SampleRate, string Ip, uint Port, uint MediaClockOffset, DalroVio.Wrapper.Audinate.Enums.EncodingType EncodingType)
    {
        this.NumTx = NumTx;
        this.SampleRate = SampleRate;
        this.Ip = Ip;
        this.Port = Port;
        this.MediaClockOffset = MediaClockOffset;
        this.EncodingType = EncodingType;
    }

    /// <summary>
    /// The Dolby flow sets this to its group size of eight.
    /// </summary>
    public uint NumTx { get; set; }

    public uint SampleRate { get; set; }

    public string Ip { get; set; }
    
    public uint Port { get; set; }

    /// <summary>
    /// The Dolby flow always sets this to zero.
    /// </summary>
    public uint MediaClockOffset { get; set; }

    public DalroVio.Wrapper.Audinate.Enums.EncodingType EncodingType { get; set; }

    public readonly void Deconstruct(out uint NumTx, out uint SampleRate, out string Ip, out uint Port, out uint MediaClockOffset, out DalroVio.Wrapper.Audinate.Enums.EncodingType EncodingType)
    {
        NumTx = this.NumTx;
        SampleRate = this.SampleRate;
        Ip = this.Ip;
        Port = this.Port;
        MediaClockOffset = this.MediaClockOffset;
        EncodingType = this.EncodingType;
    }

    #endregion
}
