using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DalroVio.Extensions;
using DalroVio.Serialization;

namespace DalroVio.Diagnostics.Logging;

/// <summary>
/// Represents a single log event, which includes details of event type and a message
/// body.
/// </summary>
public class LogMessage : IXmlSerializable, IBinarySerializable
{
	#region Private data ***************************************************************

	private const int CURRENT_VERSION = 0;
	private const int LOG_TYPE_PADDING = 11;

	/// <summary>
	/// Caches only the form with both timestamp and type. It must be cleared whenever Timestamp,
	/// Type or Text change.
	/// </summary>
	private string? m_fullText;

	#endregion


	#region Public attributes *********************************************************

	/// <summary>
	/// Timestamp of this log message in format
	/// </summary>
	public DateTime Timestamp { get; private set; }

	/// <summary>
	/// Type of this log message.
	/// </summary>
	public LogMessageType Type { get; private set; }

	/// <summary>
	/// Text of this log message.
	/// </summary>
	public string Text { get; private set; } = string.Empty;

	#endregion


	#region Construction **************************************************************

	/// <summary>
	/// Constructs a LogMessage from an XML reader.
	/// </summary>
	/// <param name="reader"></param>
	public LogMessage(XmlReader reader)
	{
		ReadXml(reader);
	}


	/// <summary>
	/// Constructs a log message from a binary reader.
	/// </summary>
	/// <param name="reader"></param>
	public LogMessage(BinaryReader reader)
	{
		ReadBinary(reader);
	}


	/// <summary>
	/// Constructs a log message with user defined attributes.
	/// </summary>
	/// <param name="timestamp"></param>
	/// <param name="type"></param>
	/// <param name="text"></param>
	public LogMessage(DateTime timestamp, LogMessageType type, string text)
	{
		Timestamp = timestamp;
		Type = type;
		Text = text;
	}

	#endregion


	#region Protected attributes ******************************************************
	protected void SetText(string text)
	{
		// Clear the cache so ToString cannot return text built from the old value.
		m_fullText = null;
		Text = text;
	}

	#endregion


	#region Public attributes *********************************************************

	/// <summary>
	/// Gets the ASCII representation of this class.
	/// </summary>
	/// <returns></returns>
	public override string ToString()
	{
		return ToString(
			true,
			true);
	}

	public string ToString(bool includeTimestamp, bool includeType)
	{
		if (includeTimestamp) {
			if (includeType) {
				// Only this combination is cached; the others are rebuilt on every call. The type
				// is left-aligned in 11 characters, e.g. "[Trace      ]".
				return m_fullText ?? (m_fullText = $"[{Timestamp.ToANSIString()}] [{Type.ToString(),-LOG_TYPE_PADDING}] {Text}");
			}
			return $"[{Timestamp.ToANSIString()}] {Text}";
		}

		return includeType ?
			$"[{Type.ToString(),-LOG_TYPE_PADDING}] {Text}" :
			Text;
	}

	#endregion


	#region IBinarySerializable implementation ****************************************

	/// <inheritdoc />
	public void ReadBinary(BinaryReader reader)
	{
		m_fullText = null;

		// Only version 0 is read. For any other version only this Int32 is consumed and the fields
		// keep their previous values.
		int dataVersion = reader.ReadInt32();

		if (dataVersion == 0) {
			// Only ticks are stored, so the restored DateTime has Kind Unspecified.
			Timestamp = new(reader.ReadInt64());
			Type = (LogMessageType)reader.ReadUInt16();
			Text = reader.ReadString();
		}
	}


	/// <inheritdoc />
	public void WriteBinary(BinaryWriter writer)
	{
		// Field order must match ReadBinary: Int32 version, Int64 ticks, two bytes of type,
		// length-prefixed string.
		writer.Write(CURRENT_VERSION);

		writer.Write(Timestamp.Ticks);
		writer.Write((ushort)Type);
		writer.Write(Text);
	}

	#endregion


	#region IXmlSerializable implementation *******************************************

	/// <inheritdoc />
	public XmlSchema? GetSchema()
	{
		return null;
	}


	/// <inheritdoc />
	public void ReadXml(XmlReader reader)
	{
		m_fullText = null;

		if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("LogMessage")) {
			// A missing or non-numeric version attribute is treated as version 0.
			if (!int.TryParse(reader["version"], out int version)) version = 0;

			if (version == 0) {
				// Culture-dependent parse of the text WriteXml produced with ToANSIString.
				Timestamp = DateTime.Parse(reader["timestamp"] ?? string.Empty);

				// A missing or unknown type name falls back to Information.
				if (!Enum.TryParse(reader["type"], out LogMessageType type)) {
					type = LogMessageType.Information;
				}
				Type = type;
				// Reads the element's text and moves the reader past its end tag.
				Text = reader.ReadElementString();
			}
		} else {
			// The reader must already be positioned on a LogMessage element.
			throw new XmlException("Current node is not a correct LogMessage element.");
		}
	}


	/// <inheritdoc />
	public void WriteXml(XmlWriter writer)
	{
		writer.WriteStartElement("LogMessage");

		// These attribute names are the ones ReadXml looks up.
		writer.WriteAttributeString("version", CURRENT_VERSION.ToString());
		writer.WriteAttributeString("timestamp", Timestamp.ToANSIString());
		writer.WriteAttributeString("type", Type.ToString());

		writer.WriteString(Text);

		writer.WriteEndElement();
	}

	#endregion
}
