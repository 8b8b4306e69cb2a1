using DalroVio.Wrapper.Audinate.Internal;

namespace DalroVio.Wrapper.Audinate.Models;

/// <summary>
/// TX Channel class, for sending channels
/// </summary>
public class TxChannel : BaseChannel
{
	/// <summary>
	/// Static empty object for this class
	/// </summary>
	public static readonly TxChannel Empty = new(DanteDevice.Empty, new Internal.TxChannelStruct());

	/// <summary>
	/// Reserved for internal use only
	/// </summary>
	public bool CreatedByUser { get; internal set; }

	private bool m_enabled;

	/// <summary>
	/// Enabled state for this TX channel
	/// </summary>
	public bool Enabled { get => m_enabled; private set => SetField(ref m_enabled, value); }

	private string m_label;

	/// <summary>
	/// TX Label, falls back to the channel name when none is set
	/// </summary>
	public string Label { get => m_label; internal set => SetField(ref m_label, value); }

	/// <summary>
	/// Constructor for <see cref="TxChannel"/>
	/// </summary>
	/// <param name="parent"><see cref="DanteDevice"/> containing the channel</param>
	/// <param name="channel">TX channel infos</param>
	internal TxChannel(DanteDevice parent, Internal.TxChannelStruct channel)
		: base(parent, (int)channel.id)
	{
		m_label = string.Empty;
		UpdateChannelInfos(channel);
	}

	/// <summary>
	/// Update channel infos from struct
	/// </summary>
	/// <param name="channelInfos">Infos from API</param>
	internal void UpdateChannelInfos(Internal.TxChannelStruct channelInfos)
	{
		Id = (int)channelInfos.id;
		// Name is set first because the label fallback below copies it.
		Name = channelInfos.name.ToUtf8String();

		string label = channelInfos.label.ToUtf8String();
		// A blank or whitespace-only label falls back to Name, so Label is only blank when Name is
		// too.
		if (string.IsNullOrWhiteSpace(label))
		{
			label = Name;
		}

		Label = label;
		SampleRate = channelInfos.sampleRate;
		Enabled = channelInfos.enabled;
		Muted = channelInfos.muted;
		DBu = channelInfos.dBu;
	}

	/// <summary>
	/// Create offline channel object. Its sample rate is not set (SampleRate == 0)
	/// </summary>
	/// <param name="parent"><see cref="DanteDevice"/> containing the channel</param>
	/// <param name="label">Friendly name for this channel</param>
	/// <returns></returns>
	public static TxChannel CreateOfflineChannel(DanteDevice parent, string label)
	{
		// The initializer runs after the constructor's update from the default struct, so these
		// values win; SampleRate, Muted and DBu keep the default struct's values.
		return new TxChannel(parent, default)
		{
			Id = -1,
			Enabled = true,
			Name = label,
			Label = label,
			CreatedByUser = true
		};
	}

	/// <summary>
	/// Rename channel, only applies to channels created by the user
	/// </summary>
	/// <param name="name">New name</param>
	public void Rename(string name)
	{
		// Device channels ignore the call without signalling it. Only Name changes; Label keeps
		// its value.
		if (CreatedByUser)
		{
			Name = name;
		}
	}

	/// <summary>
	/// ToString override
	/// </summary>
	/// <returns></returns>
	public override string ToString()
	{
		return $"Channel {Id}: Name = {Name}, Label = {Label}, Sample rate = {SampleRate}, Enabled = {Enabled}, Muted = {Muted}, dBu = {DBu}";
	}
}
