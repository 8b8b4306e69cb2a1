/*
 * Mirrors one receive channel of a device from a native channel struct. The constructor passes the
 * struct id to the base class, then copies the struct's values through UpdateChannelInfos, which
 * can be called again later to refresh the same object. Every property here has a private setter
 * routed through SetField, so only this class changes them.
 */
using DalroVio.Wrapper.Audinate.Internal;
using DalroVio.Wrapper.Audinate.Models.Internal;

namespace DalroVio.Wrapper.Audinate.Models;

public class RxChannel : BaseChannel
{
    private uint m_latency;
    private DalroVio.Wrapper.Audinate.Enums.RxStatus m_status;
    private string m_statusString;
    private string m_subscription;

    /// <summary>
    /// Shared placeholder built from the empty device and a zero-filled struct, so its Id is 0.
    /// </summary>
    public static readonly RxChannel Empty = new(DanteDevice.Empty, default(RxChannelStruct));

    public uint Latency
    {
      get => m_latency;
      private set => SetField(ref m_latency, value, nameof (Latency));
    }

    public DalroVio.Wrapper.Audinate.Enums.RxStatus Status
    {
      get => m_status;
      private set => SetField(ref m_status, value, nameof (Status));
    }

    public string StatusString
    {
      get => m_statusString;
      private set => SetField<string>(ref m_statusString, value, nameof (StatusString));
    }

    public string Subscription
    {
      get => m_subscription;
      private set => SetField<string>(ref m_subscription, value, nameof (Subscription));
    }

    internal RxChannel(DanteDevice parent, RxChannelStruct channel)
      : base(parent, (int) channel.id)
    {
      // Gives both string fields a non-null value before the first property set in
      // UpdateChannelInfos.
      m_subscription = string.Empty;
      m_statusString = string.Empty;
      UpdateChannelInfos(channel);
    }

    internal void UpdateChannelInfos(RxChannelStruct channelInfos)
    {
      Name = NativeMarshalling.ToUtf8String(channelInfos.name);
      SampleRate = channelInfos.sampleRate;
      Latency = channelInfos.latency;
      Muted = channelInfos.muted;
      DBu = channelInfos.dBu;
      Subscription = NativeMarshalling.ToUtf8String(channelInfos.subscription);
      // The cast keeps any raw value, even one with no named RxStatus member.
      Status = (DalroVio.Wrapper.Audinate.Enums.RxStatus) channelInfos.status;
      StatusString = NativeMarshalling.ToUtf8String(channelInfos.statusString);
    }

    public override string ToString()
    {
      // Reports the text status rather than the enum value.
      return $"Channel {Id}: Name = {Name}, Sample rate = {SampleRate}, Latency = {Latency}, Muted = {Muted}, dBu = {DBu}, Subscription = {Subscription}, Status = {StatusString}";
    }
}
