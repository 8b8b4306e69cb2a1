/*
 * Describes one downloadable release (version text, description, MD5 checksum and file location)
 * and moves lists of these to and from XML with XmlSerializer. Files are always written and read
 * as a list, so a single entry is wrapped in a one-item list. SwVersion turns the version text
 * into a comparable System.Version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace DalroVio.AutoUpdate
{
	public class VersionDetails
	{
		//File version
		public string Version { get; set; }
		//Describes the upgrade
		public string Description { get; set; }
		//MD5 to check the file correctness
		public string CheckSum { get; set; }
		//Where the file is located (either local or web address)
		public string FileUri { get; set; }

		/// <summary>
		/// Get the SW version format from the Version property.
		/// </summary>
		[XmlIgnore]
		public Version SwVersion
		{
			get
			{
                //Try to convert the string to a version
				Version sVer = null;
				// TryParse leaves sVer null when Version is null or not in
				// major.minor[.build[.revision]] form, so callers get null instead of an
				// exception.
				System.Version.TryParse( Version, out sVer );
				return sVer;
			}
		}

		/// <summary>
		/// Serializes a list of VersionDetails to the given file with XML setting and no namespaces.
		/// </summary>
		public static void Serialize( List<VersionDetails> list, string filePath )
		{
			XmlSerializer xmlSerializer = new XmlSerializer( typeof( List<VersionDetails> ) );
			using ( TextWriter textWriter = new StreamWriter( filePath ) )
			{
				XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
				// Mapping the empty prefix to the empty namespace stops the serializer from
				// writing its default xsi and xsd declarations on the root element.
				namespaces.Add( "", "" );

				xmlSerializer.Serialize( textWriter, list, namespaces );
			}
		}

		/// <summary>
		/// Serializes a single VersionDetails as a list to the given file with XML setting and no namespaces.
		/// </summary>
		public static void Serialize( VersionDetails version, string filePath )
		{
			Serialize( new List<VersionDetails> { version }, filePath );
		}

		/// <summary>
		/// Loads an XML file as a list of VersionDetails objects.
		/// </summary>
		public static List<VersionDetails> GetFromFile( string filePath )
		{
			XmlSerializer xmlSerializer = new XmlSerializer( typeof( List<VersionDetails> ) );
			TextReader textReader = new StreamReader( filePath );
			object obj = xmlSerializer.Deserialize( textReader );
			List<VersionDetails> rtnList = (List<VersionDetails>)obj;
			textReader.Close();
			return rtnList;
		}

		/// <summary>
		/// Loads an XML stream as a list of VersionDetails objects.
		/// </summary>
		public static List<VersionDetails> GetFromStream( Stream content )
		{
			// Rewinds first, so a stream that was just filled by a download is read from its
			// start; the stream must support seeking.
			content.Position = 0;
			XmlSerializer xmlSerializer = new XmlSerializer( typeof( List<VersionDetails> ) );
			object obj = xmlSerializer.Deserialize( content );
			List<VersionDetails> rtnList = (List<VersionDetails>)obj;
			return rtnList;
		}
	}
}
