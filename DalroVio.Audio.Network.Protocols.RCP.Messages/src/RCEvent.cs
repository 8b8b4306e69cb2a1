/*
 * Holds one entry from a device's event log: when it happened, its channel, its raw event code and
 * the id of the entry that follows it. The codes of two device families share one enum, with QD
 * codes at 0–7 and K codes at 16–30. ExtractData turns either family's code into a common
 * RecordedEventType and, for codes that name a channel, that channel. A caller walking the log
 * follows NextId from entry to entry until IsLast is true.
 */
using System;
using System.ComponentModel;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Network.Protocols.RCP;

public class RCEvent
{
	/// <summary>
	/// Each member's byte value is the device's own code, and its Description gives a readable
	/// label. The values 8–15 and anything above 30 have no member; such a value can still be cast
	/// to EventType, and ExtractData then returns false.
	/// </summary>
	public enum EventType : byte
	{
		[Description("Protection mode")]
		QDProtection = 0,
		[Description("Overheat")]
		QDOverheat = 1,
		[Description("+15V fault")]
		QDFaultPositive15V = 2,
		[Description("-15V fault")]
		QDFaultNegative15V = 3,
		[Description("+90V fault")]
		QDFaultPositive90V = 4,
		[Description("-90V fault")]
		QDFaultNegative90V = 5,
		[Description("Clock fault")]
		QDFaultClock = 6,
		[Description("Protection clear")]
		QDClear = 7,
		[Description("Hardware protection on channel 1")]
		KHardwareProtectionCH1 = 16,
		[Description("Hardware protection on channel 2")]
		KHardwareProtectionCH2 = 17,
		[Description("Overheat warning")]
		KOverheat = 18,
		[Description("Overheat critical")]
		KOverheatCritical = 19,
		[Description("+15V fault")]
		KFaultPositive15V = 20,
		[Description("-15V fault")]
		KFaultNegative15V = 21,
		[Description("5V fault")]
		KFaultPositive5V = 22,
		[Description("External voltage fault")]
		KFaultExternalVoltage = 23,
		[Description("Positive bus voltage fault on channel 1")]
		KFaultPositiveBusCH1 = 24,
		[Description("Positive bus voltage fault on channel 2")]
		KFaultPositiveBusCH2 = 25,
		[Description("Negative bus voltage fault on channel 1")]
		KFaultNegativeBusCH1 = 26,
		[Description("Negative bus voltage fault on channel 2")]
		KFaultNegativeBusCH2 = 27,
		[Description("Clock fault")]
		KFaultClock = 28,
		[Description("Protection clear on channel 1")]
		KFaultClearCH1 = 29,
		[Description("Protection clear on channel 2")]
		KFaultClearCH2 = 30
	}

	/// <summary>
	/// The K-series event codes start at 16 in EventType, while the QD codes start at 0, so the two
	/// families never share a value.
	/// </summary>
	internal const byte KSERIES_EVENT_TYPE_OFFSET = 16;
	/// <summary>
	/// The two offsets equal the first value of each family in EventType: 0 for QDProtection and 16
	/// for KHardwareProtectionCH1.
	/// </summary>
	internal const byte QDSERIES_EVENT_TYPE_OFFSET = 0;

	/// <summary>
	/// This is the channel stored with the event. It is separate from the channel that ExtractData
	/// derives from per-channel K codes.
	/// </summary>
	private readonly ChannelIdentifier m_Channel;
	/// <summary>
	/// This is the id to request with GetEventRequest to walk the log.
	/// </summary>
	private readonly ushort m_NextId;
	private readonly System.TimeSpan m_Time;
	private readonly EventType m_Type;

	public System.TimeSpan Time
	{
		get { return m_Time; }
	}

	public ChannelIdentifier Channel
	{
		get { return m_Channel; }
	}

	public EventType Type
	{
		get { return m_Type; }
	}

	public ushort NextId
	{
		get { return m_NextId; }
	}

	/// <summary>
	/// An event id of 65535 marks the end of the event chain. No further event follows.
	/// </summary>
	public bool IsLast
	{
		get { return m_NextId == 65535; }
	}

	/// <summary>
	/// The constructor checks nothing, so type may hold a value with no named member. All fields
	/// are readonly, so an event cannot change once it is built.
	/// </summary>
	internal RCEvent(System.TimeSpan time, ChannelIdentifier channel, EventType type, ushort next)
	{
		m_Time = time;
		m_Channel = channel;
		m_Type = type;
		m_NextId = next;
	}

	/// <summary>
	/// Maps a device event code to the event type the operations report. The K-series codes that
	/// name a channel (hardware protection, bus faults, protection clear) give that channel; the
	/// others give none, and the event's own channel is used. An unknown code gives false.
	/// </summary>
	public static bool ExtractData(EventType type, out RecordedEventType eventType, out ChannelIdentifier? channel)
	{
		// Setting channel to null first means that any path that names no channel, including an
		// unknown code, leaves it null.
		channel = null;
		switch (type)
		{
			case EventType.QDProtection: eventType = RecordedEventType.Protection; return true;
			case EventType.QDOverheat: eventType = RecordedEventType.Overheat; return true;
			case EventType.QDFaultPositive15V: eventType = RecordedEventType.FaultPositive15V; return true;
			case EventType.QDFaultNegative15V: eventType = RecordedEventType.FaultNegative15V; return true;
			case EventType.QDFaultPositive90V: eventType = RecordedEventType.FaultPositive90V; return true;
			case EventType.QDFaultNegative90V: eventType = RecordedEventType.FaultNegative90V; return true;
			case EventType.QDFaultClock: eventType = RecordedEventType.FaultClock; return true;
			case EventType.QDClear: eventType = RecordedEventType.Clear; return true;
			// The K family splits some events by channel. Each such code folds into one
			// RecordedEventType plus a channel; for example, KFaultPositiveBusCH2 (25) gives
			// FaultPositiveBus and Channel2.
			case EventType.KHardwareProtectionCH1: eventType = RecordedEventType.Protection; channel = ChannelIdentifier.Channel1; return true;
			case EventType.KHardwareProtectionCH2: eventType = RecordedEventType.Protection; channel = ChannelIdentifier.Channel2; return true;
			// Matching QD and K codes give the same result: QDOverheat (1) and KOverheat (18) both
			// give Overheat. KOverheatCritical stays a type of its own.
			case EventType.KOverheat: eventType = RecordedEventType.Overheat; return true;
			case EventType.KOverheatCritical: eventType = RecordedEventType.OverheatCritical; return true;
			case EventType.KFaultPositive15V: eventType = RecordedEventType.FaultPositive15V; return true;
			case EventType.KFaultNegative15V: eventType = RecordedEventType.FaultNegative15V; return true;
			case EventType.KFaultPositive5V: eventType = RecordedEventType.FaultPositive5V; return true;
			case EventType.KFaultExternalVoltage: eventType = RecordedEventType.FaultExternalVoltage; return true;
			case EventType.KFaultPositiveBusCH1: eventType = RecordedEventType.FaultPositiveBus; channel = ChannelIdentifier.Channel1; return true;
			case EventType.KFaultPositiveBusCH2: eventType = RecordedEventType.FaultPositiveBus; channel = ChannelIdentifier.Channel2; return true;
			case EventType.KFaultNegativeBusCH1: eventType = RecordedEventType.FaultNegativeBus; channel = ChannelIdentifier.Channel1; return true;
			case EventType.KFaultNegativeBusCH2: eventType = RecordedEventType.FaultNegativeBus; channel = ChannelIdentifier.Channel2; return true;
			case EventType.KFaultClock: eventType = RecordedEventType.FaultClock; return true;
			case EventType.KFaultClearCH1: eventType = RecordedEventType.Clear; channel = ChannelIdentifier.Channel1; return true;
			case EventType.KFaultClearCH2: eventType = RecordedEventType.Clear; channel = ChannelIdentifier.Channel2; return true;
			// An out parameter must be assigned on every path, so an unknown code still sets
			// eventType to its default. The false result tells the caller not to use that value.
			default: eventType = default; return false;
		}
	}

	public override string ToString()
	{
		// A TimeSpan of 90 seconds prints as "00:01:30". The trailing arrow shows the next id,
		// which is 65535 on the last entry.
		return "[" + m_Time.ToString() + "] Event '" + m_Type.ToString() + "' on channel " + m_Channel.ToString() + " [-> " + m_NextId.ToString() + "]";
	}
}
