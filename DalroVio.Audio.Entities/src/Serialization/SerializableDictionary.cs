using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DalroVio.Xml.Serialization;

namespace DalroVio.Audio.Entities.Serialization
{
    /// <summary>
    /// A dictionary that the XmlSerializer reads and writes: each pair is an item element holding a key
    /// and a value element, each written by the serializer of the declared key or value type (so a value
    /// may itself be a SerializableDictionary).
    /// </summary>
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        private const string ITEM_NODE_NAME = "item";
        private const string KEY_NODE_NAME = "key";
        private const string VALUE_NODE_NAME = "value";

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the items of the current element; a malformed item throws (the serializer reports it
        /// as an InvalidOperationException).
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            var keySerializer = XmlSerializerCache.Default.GetSerializer(typeof(TKey));
            var valueSerializer = XmlSerializerCache.Default.GetSerializer(typeof(TValue));

            var isEmpty = reader.IsEmptyElement;
            reader.Read();
            if (isEmpty)
                return;

            reader.MoveToContent();
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement(ITEM_NODE_NAME);

                reader.ReadStartElement(KEY_NODE_NAME);
                var key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement(VALUE_NODE_NAME);
                var value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                Add(key, value);

                reader.ReadEndElement();
                reader.MoveToContent();
            }

            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            var keySerializer = XmlSerializerCache.Default.GetSerializer(typeof(TKey));
            var valueSerializer = XmlSerializerCache.Default.GetSerializer(typeof(TValue));

            foreach (var pair in this)
            {
                writer.WriteStartElement(ITEM_NODE_NAME);

                writer.WriteStartElement(KEY_NODE_NAME);
                keySerializer.Serialize(writer, pair.Key);
                writer.WriteEndElement();

                writer.WriteStartElement(VALUE_NODE_NAME);
                valueSerializer.Serialize(writer, pair.Value);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }
    }
}
