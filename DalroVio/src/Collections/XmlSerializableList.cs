/*
 * Adds IXmlSerializable support to a List<T>. The XML form is an "Items" element with a "Version"
 * attribute, holding one "Item" node per element. Each node is written through XmlCollectionHelper
 * with the element's runtime type, so derived types round-trip. ReadXml walks reader nodes with
 * one flag: the Items start tag enables Item handling, an Item start tag deserializes into a
 * local, and the Item end tag appends that local. The method returns at the Items end tag or at an
 * empty Items element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DalroVio.Collections
{
	/// <summary>
	/// Provides a List<T> that can be serialized to XML
	/// with the run-time type of each item
	/// </summary>
	public class XmlSerializableList<T> : List<T>, IXmlSerializable
	{
		#region Construction/Destruction

		public XmlSerializableList()
			: base()
		{
		}

		public XmlSerializableList(IEnumerable<T> list)
			: base(list)
		{
		}

		#endregion

		#region Methods

		public XmlSchema GetSchema()
		{
			// Always return null for XmlSerializable
			return null;
		}

		/// <summary>
		/// The list is not cleared first, so items read from XML are appended after any existing
		/// elements.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			// Declared once outside the loop, so it holds the value most recently deserialized
			// until the next Item replaces it.
			T item = default;
			_ = m_version;
			bool inListNode = false;

			do
			{
				// We only process element nodes
				if
				(
					reader.NodeType == XmlNodeType.Element
				)
				{
					// List item found
					if
					(
						reader.Name.Equals(LIST_NODE_NAME)
					)
					{
						// Check version attribute
						string? strVersion = reader[VERSION_ATTRIBUTE_NAME];
						// Only the format of Version is checked; a parse failure becomes an
						// XmlException with the parse error inside.
						if
						(
							strVersion != null
						)
						{
							try
							{
								_ = new Version(strVersion);
							}
							catch (Exception ex)
							{
								throw XmlCollectionHelper.GetXmlException(reader, "Invalid version string '" + strVersion + "'", ex);
							}
						}

						// Confirm that we are in the Items node (do this *after* the version attribute check)
						// - stop if <xxxx .../> empty item node
						if
						(
							reader.IsEmptyElement
						)
						{
							// An empty <Items/> produces no end tag node, so the reader is moved
							// past it and past a directly following end tag, and the method
							// returns having added nothing.
							reader.Read();
							if (reader.MoveToContent() == XmlNodeType.EndElement)
							{
								reader.ReadEndElement();
							}
							return;
						}

						// Item nodes are handled only after this flag is set, so Item elements
						// outside Items are ignored.
						inListNode = true;
					}

					// List Item found?
					else if
					(
						reader.Name.Equals(ITEM_NODE_NAME)
						& inListNode
					)
					{
						// Ensure the item node isn't empty
						if
						(
							reader.IsEmptyElement
						)
						{
							// An empty Item has no child to deserialize, so it is rejected before
							// the helper is called.
							throw XmlCollectionHelper.GetXmlException(reader, "Unable to parse an empty Item node", null);
						}
						else
						{
							// Get the node item
							item = XmlCollectionHelper.ReadXml<T>(reader, reader.Name);
						}
					}
				}

				// End element?
				else if
				(
					reader.NodeType == XmlNodeType.EndElement
				)
				{
					// End of the list node
					if
					(
						reader.Name.Equals(LIST_NODE_NAME)
					)
					{
						// Reading ends here. The next end tag, if any, is consumed as well so the
						// reader is left past the enclosing element.
						inListNode = false;
						reader.ReadEndElement();
						if (reader.MoveToContent() == XmlNodeType.EndElement)
						{
							reader.ReadEndElement();
						}
						return;
					}

					// End of an Item node
					else if
					(
						reader.Name.Equals(ITEM_NODE_NAME)
					)
					{
						// A deserialized null is rejected with "Empty Item nodes are not allowed".
						// For a non-nullable value type T this comparison is always true.
						if
						(
							item != null
						)
						{
							// base.Add is the List<T> append, so items keep their document order.
							base.Add(item);
						}
						else
						{
							throw XmlCollectionHelper.GetXmlException(reader, "Empty Item nodes are not allowed", null);
						}
					}
				}
			}
			while (reader.Read());
		}

		/// <summary>
		/// Writes Version 1.0, then one typed Item per element in list order. A null element is
		/// written with typeof(T) as its type.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			// Node version
			writer.WriteStartElement(LIST_NODE_NAME);
			writer.WriteAttributeString(VERSION_ATTRIBUTE_NAME, m_version.ToString());

			// Write list data
			foreach (T item in this)
			{
				// Serialize each object
				XmlCollectionHelper.WriteSingleXmlNode(writer, ITEM_NODE_NAME, item);
			}
			// Closes the Items element opened at the start.
			writer.WriteEndElement();
		}

		#endregion

		#region Constants

		// The current list version
		private static readonly Version m_version = new(1, 0);
		// List root node name
		private const string LIST_NODE_NAME = "Items";
		// List item node name
		private const string ITEM_NODE_NAME = "Item";
		// Version attribute name
		private const string VERSION_ATTRIBUTE_NAME = "Version";

		#endregion
	}
}
