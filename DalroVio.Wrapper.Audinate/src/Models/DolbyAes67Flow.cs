/*
 * Models a multicast audio flow whose channels come in groups of eight, each group with its own
 * port. The flow takes its name from the creation data, or the multicast IP when the name is
 * blank, and its channel count is groups times eight. GetPatchingData maps a flat channel index to
 * its group and returns a channel number relative to that group. The device name it returns joins
 * the flow name and the group offset with a separator, and ExtractNameAndOffset splits such a name
 * back apart.
 */
namespace DalroVio.Wrapper.Audinate.Models;

public class DolbyAes67Flow : AES67Flow
{
    public DolbyFlowCreation CreationData { get; }

    /// <summary>
    /// Joins the flow name and the group offset in device names, for example "Stage~|8".
    /// </summary>
    public const string CH_OFFSET_SEPARATOR = "~|";
    public const uint CHANNELS_GROUP_CHANNELS_NUM = 8;

    internal DolbyAes67Flow(DolbyFlowCreation data)
        : base(string.IsNullOrWhiteSpace(data.Name) ? data.MulticastIp : data.Name, true, (uint)data.Channels.Length * CHANNELS_GROUP_CHANNELS_NUM)
    {
        CreationData = data;
        IsReachable = true;
    }

    /// <summary>
    /// Returns false with offset 0 when the input is blank or does not split into exactly two
    /// parts; "A~|B~|C" gives three parts and fails. "Stage~|16" yields "Stage" and 16, while
    /// "Stage~|x" sets the name but fails the parse.
    /// </summary>
    public static bool ExtractNameAndOffset(string fullname, out string name, out int offset)
    {
        if (string.IsNullOrWhiteSpace(fullname))
        {
            name = fullname;
            offset = 0;
            return false;
        }

        var result = fullname.Split(new[] { CH_OFFSET_SEPARATOR }, StringSplitOptions.None);
        if (result.Length != 2)
        {
            name = fullname;
            offset = 0;
            return false;
        }

        name = result[0];

        return int.TryParse(result[1], out offset);
    }

    public override PatchingData GetPatchingData(string channelToPatch)
    {
        // Get channel requested
        var chIndex = uint.Parse(channelToPatch);

        // Select channel group
        var chGroup = CreationData.Channels.FirstOrDefault(x => chIndex >= x.Offset && chIndex < x.Offset + CHANNELS_GROUP_CHANNELS_NUM);

        // Fill all patching data
        var rawData = new RawPatchingData
        (
            CHANNELS_GROUP_CHANNELS_NUM,
            48000U,
            CreationData.MulticastIp,
            chGroup.Port,
            0,
            DalroVio.Wrapper.Audinate.Enums.EncodingType.L24
        );

        // Index 10 in the group at offset 8 gives channel "2" and device "Name~|8".
        return new PatchingData($"{(chIndex - chGroup.Offset)}", $"{Name}{CH_OFFSET_SEPARATOR}{chGroup.Offset}", rawData);
    }

    public override bool IsRawDiscovered()
    {
        return true;
    }
}

public record struct DolbyFlowCreation
{
    #region Constructors and Members

    public DolbyFlowCreation(string Name, string MulticastIp, ChannelGroup[] Channels)
    {
        this.Name = Name;
        this.MulticastIp = MulticastIp;
        this.Channels = Channels;
    }

    public string Name { get; set; }

    public string MulticastIp { get; set; }

    public ChannelGroup[] Channels { get; set; }

    public readonly void Deconstruct(out string Name, out string MulticastIp, out ChannelGroup[] Channels)
    {
        Name = this.Name;
        MulticastIp = this.MulticastIp;
        Channels = this.Channels;
    }

    #endregion

    public record struct ChannelGroup
    {
        #region Constructors and Members

        public ChannelGroup(uint Offset, uint Port)
        {
            this.Offset = Offset;
            this.Port = Port;
        }

        public uint Offset { get; set; }

        public uint Port { get; set; }

        public readonly void Deconstruct(out uint Offset, out uint Port)
        {
            Offset = this.Offset;
            Port = this.Port;
        }

        #endregion
    }
}
