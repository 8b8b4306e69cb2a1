/*
 * Writes and reads values in a typed-node XML format. Each value is an element with a "Type"
 * attribute that holds the runtime type's FullName, wrapped around that type's XmlSerializer
 * output. On reading, the attribute is resolved with Type.GetType and checked to be assignable to
 * T. The reader then steps into the element and deserializes with a serializer taken from
 * XmlSerializerCache.Default. Every failure is raised as an XmlException, with line and position
 * when the reader provides them. The serializable list and dictionary use these methods for every
 * item, key and value.
 */
using System.Xml;
using DalroVio.Xml.Serialization;
using System;
using System.Reflection;

namespace DalroVio.Collections
{
	/// <summary>
	/// Stateless helpers; the only shared item is the attribute name constant, which the reader and
	/// writer must agree on.
	/// </summary>
	public static class XmlCollectionHelper
	{
		/// <summary>
		/// Creates an XmlException object containing details about an InnerException 
		/// if it contains XML line information available.
		/// It works just like the public constructor
		/// </summary>
		/// <param name="reader">Reader where the exception occurs</param>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="innerException">The InnerException, if any, that threw the current exception.</param>
		public static XmlException GetXmlException(XmlReader reader, string message, Exception innerException)
		{
			// Only readers that implement IXmlLineInfo expose a position. Other readers get an
			// exception with no line or position.
			if (reader is IXmlLineInfo xmlLineInfo)
				return new XmlException(message, innerException, xmlLineInfo.LineNumber, xmlLineInfo.LinePosition);

			return new XmlException(message, innerException);
		}

		/// <summary>
		/// Reads the real type of a dynamically typed node and gets its value
		/// </summary>
		/// <typeparam name="T">Defines the ATM from which T derives</typeparam>
		/// <param name="reader">An XmlReader instance</param>
		/// <param name="nodeName">Name of the node where we read from</param>
		/// <returns>An serializable object</returns>
		/// <exception cref="XmlException">
		/// The node type wasn't found or it was not specified or something went wrong
		/// </exception>
		public static T ReadXml<T>(XmlReader reader, string nodeName)
		{
			T value;

			// Get the node type from the attribute
			Type nodeType;
			// The XmlExceptions thrown inside this try are caught by the catch below and wrapped
			// as inner exceptions. A missing attribute therefore surfaces as "Unable to retrieve
			// <node> real type", with the specific message one level down.
			try
			{
				// Get the real node type (a dynamic type casting is required to serialize generic nodes)
				string qualifiedTypeName = reader[TYPE_ATTRIBUTE_NAME];
				// A missing attribute makes the indexer return null, and an empty value is treated
				// the same way.
				if (string.IsNullOrEmpty(qualifiedTypeName))
					throw GetXmlException(reader, "No type attribute for node " + nodeName, null);

				// Get type
				nodeType = Type.GetType(qualifiedTypeName, true);
				if (nodeType == null)
					throw GetXmlException(reader, "Can't find type '" + qualifiedTypeName + "' for node " + nodeName, null);
			}
			catch (Exception ex)
			{
				// Type.GetType with throwOnError true throws for names it cannot load, and those
				// errors are also wrapped here.
				throw GetXmlException(reader, "Unable to retrieve " + nodeName + " real type", ex);
			}

			// Check the real type is compatible with T
			// If this condition is false, the type may have been tampered with, 
			// perhaps by an attacker trying to mess around with the process using malicious types
			if (!typeof(T).IsAssignableFrom(nodeType))
				throw GetXmlException(reader, "Unable to deserialize a '" + nodeType + "' " + nodeName + " as a '" + typeof(T) + "'", null);

			// Use it at the next level to get its value
			reader.Read();

			// Read moves from the typed element's start tag to its first child, which should be
			// the serialized value. MoveToElement only changes the position when the reader is on
			// an attribute.
			reader.MoveToElement();

			try
			{
				// The resolved runtime type, not typeof(T), selects the serializer, so a derived
				// type written by WriteSingleXmlNode is read back as that derived type.
				value = ReadXml<T>(reader, nodeType);
			}
			catch (Exception ex)
			{
				// Serializer errors, including an InvalidCastException from the cast to T, are
				// wrapped with the node name.
				throw GetXmlException(reader, "Unable to retrieve " + nodeName + " value", ex);
			}

			return value;
		}

		/// <summary>
		/// Reads an object known to be of type T
		/// </summary>
		/// <typeparam name="T">Type to read</typeparam>
		/// <param name="reader">XmlReader instance</param>
		/// <param name="realType">Type of the object to read</param>
		/// <returns>An object of type T</returns>
		public static T ReadXml<T>(XmlReader reader, Type realType)
		{
			// The serializer is looked up by realType and its object result is cast to T. It
			// consumes the element at the reader's current position.
			return (T)XmlSerializerCache.Default.GetSerializer(realType).Deserialize(reader);
		}

		/// <summary>
		/// Writes an object applying the XML convention for dynamically typed serialization
		/// </summary>
		/// <typeparam name="T">Defines the ATM from which T derives</typeparam>
		/// <param name="writer">An XmlWriter instance</param>
		/// <param name="value">Value that must be saved as XML</param>
		public static void WriteSingleXmlNode<T>(XmlWriter writer, string nodeName, T value)
		{
			// The node real type
			Type nodeType = (value != null) ? value.GetType() : typeof(T);

			// The <Key> or <Value> node
			writer.WriteStartElement(nodeName);

			// Strore the real type information
			writer.WriteAttributeString(TYPE_ATTRIBUTE_NAME, nodeType.FullName);

			// Write its value
			WriteXml(writer, value);

			// End of <Key> or <Value> node
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Writes an object known to be of type T
		/// </summary>
		/// <typeparam name="T">Type of the object to write</typeparam>
		/// <param name="writer">An XmlWriter instance</param>
		/// <param name="value">The object</param>
		public static void WriteXml<T>(XmlWriter writer, T value)
		{
			// Get the actual run-time type
			Type realType = (value != null) ? value.GetType() : typeof(T);

			// Save the object
			XmlSerializerCache.Default.GetSerializer(realType).Serialize(writer, value);
		}

		/// <summary>
		/// Both the writer and the readers use this attribute name; changing it makes previously
		/// written XML unreadable.
		/// </summary>
		public const string TYPE_ATTRIBUTE_NAME = "Type";
	}
}
