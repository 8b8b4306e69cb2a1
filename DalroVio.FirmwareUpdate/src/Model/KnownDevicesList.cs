/*
 * Data types for XML serialization of a list of known devices. Each entry holds an id written as
 * an attribute, the date it was added and a local feed path.
 */
using System.Xml.Serialization;

namespace DalroVio.FirmwareUpdate.Model;

[Serializable]
public class KnownDeviceInfo
{
	public DateTime AddedDate { get; set; }

	public string FeedLocalPath { get; set; }

	[XmlAttribute]
	public string Id { get; set; }

	/// <summary>
	/// Sets both strings to empty, so an entry deserialized without them never holds null.
	/// </summary>
	private KnownDeviceInfo()
	{
		FeedLocalPath = string.Empty;
		Id = string.Empty;
	}

	public KnownDeviceInfo(string id, DateTime addedDate, string feedLocalPath)
	{
		Id = id;
		FeedLocalPath = feedLocalPath;
		AddedDate = addedDate;
	}
}

public class KnownDevicesList
{
	/// <summary>
	/// IsNullable = false keeps a null list from being written as a nil element.
	/// </summary>
	[XmlArray(IsNullable = false)] public List<KnownDeviceInfo> KnownDevices { get; set; } = new();

	private KnownDevicesList()
	{
	}

	public KnownDevicesList(IEnumerable<KnownDeviceInfo> devices)
	{
		KnownDevices.AddRange(devices);
	}
}
