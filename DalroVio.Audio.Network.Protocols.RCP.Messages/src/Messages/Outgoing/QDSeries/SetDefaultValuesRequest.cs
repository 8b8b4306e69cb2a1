/*
 * Builds the 'e' request. Its payload is every output attenuation byte in array order, followed by
 * a packed mute byte and a packed channel-on byte. GetComposedBytes does the packing for both
 * EncodePayload and GetPayloadString, so the log shows the bytes that are sent.
 */
using DalroVio.Extensions;
using System.Collections.ObjectModel;
using System.IO;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.QDSeries;

public sealed class SetDefaultValuesRequest : RCRequestMessage
{
	private readonly bool[] m_Mutes;
	private readonly byte[] m_OutputAttenuations;
	private readonly bool[] m_SetChannelsOn;
	private readonly bool m_SetOn;

	public ReadOnlyCollection<byte> OutputAttenuations
	{
		get { return m_OutputAttenuations.AsReadOnly(); }
	}

	public bool SetOn
	{
		get { return m_SetOn; }
	}

	public ReadOnlyCollection<bool> Mutes
	{
		get { return m_Mutes.AsReadOnly(); }
	}

	public ReadOnlyCollection<bool> SetChannelsOn
	{
		get { return m_SetChannelsOn.AsReadOnly(); }
	}

	public SetDefaultValuesRequest(string destinationId, byte[] outputAttenuations, bool setOn, bool[] mutes, bool[] setChannelsOn) : base(destinationId, (byte)'e', 3, 3)
	{
		m_OutputAttenuations = outputAttenuations;
		m_SetOn = setOn;
		m_Mutes = mutes;
		m_SetChannelsOn = setChannelsOn;
	}

	protected override void EncodePayload(Stream stream)
	{
		foreach (var b in m_OutputAttenuations)
			stream.WriteAsHexASCII(b);
		GetComposedBytes(out var mutes, out var setChannelsOn);
		stream.WriteAsHexASCII(mutes);
		stream.WriteAsHexASCII(setChannelsOn);
	}

	/// <summary>
	/// Bit 0 of mutes holds SetOn, and mute i lands on bit i+1 because + binds before &lt;&lt;.
	/// Channel i lands on bit i of setChannelsOn, and that array must be at least as long as Mutes.
	/// Example: SetOn true, mutes {F,T,F,F} and on {T,F,F,T} give 0x05 and 0x09.
	/// </summary>
	private void GetComposedBytes(out byte mutes, out byte setChannelsOn)
	{
		mutes = m_SetOn.ToByte();
		setChannelsOn = 0;
		for (var i = 0; i < m_Mutes.Length; i++)
		{
			if (m_Mutes[i])
				mutes |= unchecked((byte)(1 << i + 1));
			if (m_SetChannelsOn[i])
				setChannelsOn |= unchecked((byte)(1 << i));
		}
	}

	protected override string GetPayloadString()
	{
		var p = "";
		foreach (var b in m_OutputAttenuations)
			p += b.ToHexString();
		GetComposedBytes(out var mutes, out var setChannelsOn);
		return p + mutes.ToHexString() + setChannelsOn.ToHexString();
	}
}
