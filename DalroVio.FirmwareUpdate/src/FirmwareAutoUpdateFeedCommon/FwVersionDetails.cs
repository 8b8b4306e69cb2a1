using System.Xml.Serialization;

namespace FirmwareAutoUpdateFeedCommon;

/// <summary>
/// One entry of the firmware feed: the device model it is for, its version, where the file is and its MD5.
/// </summary>
public class FwVersionDetails
{
	public string Model { get; set; } = string.Empty;

	public string Version { get; set; } = string.Empty;

	public string CheckSum { get; set; } = string.Empty;

	public string FileUri { get; set; } = string.Empty;

	/// <summary>The feed lists this firmware as bad: it is never offered, and devices running it are flagged.</summary>
	[XmlAttribute("isBad")]
	public bool IsBad { get; set; }

	[XmlElement(nameof(MinimumArmoniaVersion))]
	public string MinimumArmoniaVersionString { get; set; } = string.Empty;

	/// <summary>The firmware version, NULL when the feed gives none or one that can't be read.</summary>
	[XmlIgnore]
	public Version? FwVersion => System.Version.TryParse(Version, out var ret) ? ret : null;

	/// <summary>The oldest program version that may install this firmware, NULL when the feed sets no limit.</summary>
	[XmlIgnore]
	public Version? MinimumArmoniaVersion =>
		System.Version.TryParse(MinimumArmoniaVersionString, out var ret) ? ret : null;

	/// <summary>
	/// The name of the file the firmware is saved to: the last segment of its URI, with the characters a file name
	/// can't hold replaced.
	/// </summary>
	public string GetValidFileName()
	{
		string path = Uri.TryCreate(FileUri, UriKind.Absolute, out var uri) ? uri.LocalPath : FileUri;
		string name = Path.GetFileName(path);
		foreach (char c in Path.GetInvalidFileNameChars())
			name = name.Replace(c, '_');
		return name;
	}

	/// <summary>Loads the (already decrypted) XML feed as a list of entries.</summary>
	public static List<FwVersionDetails>? GetFromStream(Stream content)
	{
		content.Position = 0;
		var xmlSerializer = new XmlSerializer(typeof(List<FwVersionDetails>));
		return xmlSerializer.Deserialize(content) as List<FwVersionDetails>;
	}
}
