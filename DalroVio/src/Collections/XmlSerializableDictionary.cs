/*
 * Adds IXmlSerializable support to a Dictionary<K, V>. The XML form is a "Pairs" element with a
 * "Version" attribute, holding "Pair" elements that each contain one "Key" node and one "Value"
 * node, both typed through XmlCollectionHelper. ReadXml is a single forward loop over reader
 * nodes, steered by flags. A Pairs start tag enables Pair handling. A Pair start tag enables Key
 * and Value reading. The Pair end tag adds the entry after checking that exactly one key and one
 * value were read. Reading stops at the Pairs end tag or at an empty Pairs element, and also
 * consumes one end tag that follows directly.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace DalroVio.Collections
{
	/// <summary>
	/// Keys and values may be of any type the serializer cache can handle; their runtime types are
	/// written so derived types survive a round trip.
	/// </summary>
	public class XmlSerializableDictionary<K, V> : Dictionary<K, V>, IXmlSerializable
	{
		#region Construction/Destruction

		public XmlSerializableDictionary() : base() { }
		public XmlSerializableDictionary(int capacity) : base(capacity) { }
		public XmlSerializableDictionary(IEqualityComparer<K> comparer) : base(comparer) { }
		public XmlSerializableDictionary(IDictionary<K, V> dictionary) : base(dictionary) { }
		public XmlSerializableDictionary(int capacity, IEqualityComparer<K> comparer) : base(capacity, comparer) { }
		/// <summary>
		/// Binary serialization constructor; it only forwards to Dictionary&lt;K, V&gt; and takes
		/// no part in the XML format.
		/// </summary>
		public XmlSerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public XmlSerializableDictionary(IDictionary<K, V> dictionary, IEqualityComparer<K> comparer) : base(dictionary, comparer) { }

		#endregion

		#region Methods

		public XmlSchema GetSchema()
		{
			// Always return null for XmlSerializable
			return null;
		}

		/// <summary>
		/// Existing entries are not cleared; pairs read here are added to whatever the dictionary
		/// already holds.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			K pairKey = default;
			V pairValue = default;
			_ = m_Version;
			// These counters count Key and Value nodes within the current Pair; they go back to
			// zero only after a Pair is added successfully.
			int nKeys = 0;
			int nValues = 0;
			bool inDictionaryNode = false;
			bool inPairNode = false;
			bool valueRead = false;

			do
			{
				// We only process element nodes
				if
				(
					reader.NodeType == XmlNodeType.Element
				)
				{
					// Dictionary item found
					if (reader.Name.Equals(DICTIONARY_NODE_NAME))
					{
						// Check version attribute
						string? strVersion = reader[VERSION_ATTRIBUTE_NAME];
						// The Version attribute is only parsed to check its format, and its value
						// is never compared. "1.0" passes; "abc" raises an XmlException with the
						// parse error as the inner exception.
						if (strVersion != null)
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

						// Confirm that we are in the Pairs node (do this *after* the version attribute check)
						// - stop if <xxxx .../> empty item node
						if
						(
							reader.IsEmptyElement
						)
						{
							// An empty <Pairs/> produces no end tag node, so the reader is moved
							// past it here. A directly following end tag is also consumed, and the
							// method returns with no entries added.
							reader.Read();
							if (reader.MoveToContent() == XmlNodeType.EndElement)
							{
								reader.ReadEndElement();
							}
							return;
						}

						inDictionaryNode = true;
					}

					// Pair item found?
					else if
					(
						reader.Name.Equals(PAIR_NODE_NAME)
						& inDictionaryNode
					)
					{
						// Ensure the pair node isn't empty
						if
						(
							!reader.IsEmptyElement
						)
						{
							// A self-closing <Pair/> sets neither flag and yields no end tag, so
							// it is skipped silently rather than reported as empty.
							inPairNode = true;

							// Get a new value
							valueRead = true;
						}
					}

					// Pair Key found?
					else if
					(
						reader.Name.Equals(KEY_NODE_NAME)
						& inPairNode
					)
					{
						// Ensure the key node isn't empty
						if
						(
							reader.IsEmptyElement
						)
						{
							// An empty Key has no child to deserialize, so it is rejected before
							// the helper is called.
							throw XmlCollectionHelper.GetXmlException(reader, "Unable to parse an empty Key node", null);
						}
						else if
						(
							nKeys > 0
						)
						{
							// A second Key in one Pair is rejected before it is read, so the first
							// key is never overwritten.
							throw XmlCollectionHelper.GetXmlException(reader, "Multiple Key nodes are not allowed inside a Pair node", null);
						}
						else
						{
							// Get the node Key
							pairKey = XmlCollectionHelper.ReadXml<K>(reader, reader.Name);
							// The helper has already moved the reader through the serialized key;
							// the loop's Read then continues from there.
							nKeys++;
						}
					}

					// Pair Value found?
					else if
					(
						reader.Name.Equals(VALUE_NODE_NAME)
						& valueRead
					)
					{
						// Ensure the node value isn't empty
						if
						(
							reader.IsEmptyElement
						)
						{
							throw XmlCollectionHelper.GetXmlException(reader, "Unable to parse an empty Value node", null);
						}
						else if
						(
							nValues > 0
						)
						{
							throw XmlCollectionHelper.GetXmlException(reader, "Multiple Value nodes are not allowed inside a Pair node", null);
						}
						else
						{
							// Get the node Value
							pairValue = XmlCollectionHelper.ReadXml<V>(reader, reader.Name);
							// Value reading is gated by valueRead, which is set at the Pair start,
							// so Key and Value may appear in either order.
							nValues++;
						}
					}
				}

				// End element?
				else if
				(
					reader.NodeType == XmlNodeType.EndElement
				)
				{
					// End of the dictionary node
					if
					(
						reader.Name.Equals(DICTIONARY_NODE_NAME)
					)
					{
						// The dictionary end tag finishes reading. The following end tag, if any,
						// is consumed so the reader is left past the enclosing element.
						inDictionaryNode = false;
						reader.ReadEndElement();
						if (reader.MoveToContent() == XmlNodeType.EndElement)
						{
							reader.ReadEndElement();
						}
						return;
					}

					// End of a Pair node
					else if
					(
						reader.Name.Equals(PAIR_NODE_NAME)
					)
					{
						// An entry is added only with exactly one key and one value. For example,
						// a Pair with only a Key gives "Invalid Pair node (Key nodes: 1, Value
						// nodes: 0)".
						if
						(
							nKeys == 1
							&& nValues == 1
						)
						{
							// Dictionary.Add throws ArgumentException for a key that is already
							// present, from the XML or from earlier contents, and this exception
							// is not wrapped in an XmlException.
							base.Add(pairKey, pairValue);
						}
						else if
						(
							nKeys == 0
							&& nValues == 0
						)
						{
							throw XmlCollectionHelper.GetXmlException(reader, "Empty Pair nodes are not allowed", null);
						}
						else
						{
							throw XmlCollectionHelper.GetXmlException(reader, "Invalid Pair node (Key nodes: " + nKeys + ", Value nodes: " + nValues + ")", null);
						}

						// Reset pair data
						nKeys = 0;
						// Resetting the counters and flags here lets the next Pair be validated
						// from zero.
						nValues = 0;
						inPairNode = false;
						valueRead = false;
					}
				}
			}
			while (reader.Read());
		}

		/// <summary>
		/// Writes Version 1.0 and then, for each entry in enumeration order, a Pair holding a typed
		/// Key followed by a typed Value, the layout ReadXml expects.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			// Node version
			writer.WriteStartElement(DICTIONARY_NODE_NAME);
			writer.WriteAttributeString(VERSION_ATTRIBUTE_NAME, m_Version.ToString());

			// Write dictionary data
			foreach (KeyValuePair<K, V> pair in this)
			{
				// New dictionary Pair node
				writer.WriteStartElement(PAIR_NODE_NAME);

				// Dictionary item Key node
				XmlCollectionHelper.WriteSingleXmlNode(writer, KEY_NODE_NAME, pair.Key);

				// Dictionary item Value node
				XmlCollectionHelper.WriteSingleXmlNode(writer, VALUE_NODE_NAME, pair.Value);
					
				// Ensure the end of the item node
				writer.WriteEndElement();
			}
			// Closes the Pairs element opened at the start.
			writer.WriteEndElement();
		}

		#endregion
			
		#region Constants

		// The current dictionary version
		private static readonly Version m_Version = new(1, 0);
		// Dictionary root node name
		private const string DICTIONARY_NODE_NAME = "Pairs";
		// Key item node name
		private const string KEY_NODE_NAME = "Key";
		// Dictionary item node name
		private const string PAIR_NODE_NAME = "Pair";
		// Value item node name
		private const string VALUE_NODE_NAME = "Value";
		// Version attribute name
		private const string VERSION_ATTRIBUTE_NAME = "Version";

		#endregion
	}
}
