/*
 * Holds one release entry of the update feed and reads or writes lists of them as XML. IsBad is
 * stored as the isBad attribute and the other settable properties as child elements, and the
 * string properties start empty rather than null.
 */
using System.Xml.Serialization;
using DalroVio.AutoUpdate.Interfaces;

namespace DalroVio.AutoUpdate
{
	public class VersionDetails : IVersionDetails
	{
		#region Properties

		public string CheckSum { get; set; }
		public string Description { get; set; }
		public string FileUri { get; set; }

		[XmlAttribute("isBad")]
		public bool IsBad { get; set; }

		public DateTime? ReleaseDate { get; set; }
		public string Version { get; set; }

		/// <summary>
		/// The version as <see cref="System.Version"/>, to compare releases; null when the text does not parse.
		/// </summary>
		[XmlIgnore]
		public Version SwVersion => ToVersion();

		#endregion

		#region Constructor

		public VersionDetails()
		{
			CheckSum = string.Empty;
			Description = string.Empty;
			FileUri = string.Empty;
			Version = string.Empty;
		}

		#endregion

		public static List<VersionDetails> GetFromFile(string filePath)
		{
			var xmlSerializer = new XmlSerializer(typeof(List<VersionDetails>));
			TextReader textReader = new StreamReader(filePath);
			var retList = xmlSerializer.Deserialize(textReader) as List<VersionDetails>;
			textReader.Close();
			return retList;
		}

		/// <summary>
		/// Rewinds to the start first, so a stream that was just written, like the decrypted feed,
		/// can be read directly.
		/// </summary>
		public static List<VersionDetails>? GetFromStream(Stream content)
		{
			content.Position = 0;
			var xmlSerializer = new XmlSerializer(typeof(List<VersionDetails>));
			
			return xmlSerializer.Deserialize(content) as List<VersionDetails>;
		}
		
		public static void Serialize(List<VersionDetails> list, string filePath)
		{
			var xmlSerializer = new XmlSerializer(typeof(List<VersionDetails>));
			using (TextWriter textWriter = new StreamWriter(filePath))
			{
				XmlSerializerNamespaces xmlNameSpaces = new XmlSerializerNamespaces();
				// An empty prefix map keeps the serializer from adding its default xsi and xsd
				// namespace declarations to the root element.
				xmlNameSpaces.Add("","");
				xmlSerializer.Serialize(textWriter, list, xmlNameSpaces);
			}
		}

		public static void Serialize(VersionDetails version, string filePath)
		{
			Serialize(new List<VersionDetails> { version }, filePath);
		}

		/// <summary>
		/// TryParse leaves the result null on failure, so "1.2.3" yields a version while an empty
		/// string or "1.2-beta" yields null.
		/// </summary>
		public Version? ToVersion()
		{
			System.Version.TryParse(Version, out var ret);
			return ret;
		}
	}
}
