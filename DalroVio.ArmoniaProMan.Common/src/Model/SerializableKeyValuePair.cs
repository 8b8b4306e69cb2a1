namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// A key and value pair that the XmlSerializer can write and read back (KeyValuePair has no setters)
    /// </summary>
    public struct SerializableKeyValuePair<TKey, TValue>
    {
        public TKey Key { get; set; }

        public TValue Value { get; set; }

        public SerializableKeyValuePair(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }
    }
}
