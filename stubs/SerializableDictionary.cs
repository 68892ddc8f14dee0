// Stand-in for the maker's Base library, which can't be had: a dictionary that XmlSerializer reads and writes.
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Base
{
    /// <summary>
    /// Held in XML as one item element per entry, in order, holding the key and then the value as
    /// XmlSerializer writes each of them.
    /// </summary>
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        static readonly XmlSerializer KeySerializer = new XmlSerializer(typeof(TKey));
        static readonly XmlSerializer ValueSerializer = new XmlSerializer(typeof(TValue));

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            bool empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (empty)
                return;

            while (reader.MoveToContent() != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");
                TKey key = (TKey)KeySerializer.Deserialize(reader);
                TValue value = (TValue)ValueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                Add(key, value);
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (KeyValuePair<TKey, TValue> kvp in this)
            {
                writer.WriteStartElement("item");
                KeySerializer.Serialize(writer, kvp.Key);
                ValueSerializer.Serialize(writer, kvp.Value);
                writer.WriteEndElement();
            }
        }
    }
}
