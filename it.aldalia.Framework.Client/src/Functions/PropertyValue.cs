using System;

namespace it.aldalia.Framework.Client.Functions
{
    /// <summary>
    /// A property name and the value to set on it, read from the configuration of a function,
    /// action or filter control and applied by reflection after the object is created.
    /// </summary>
    [Serializable]
    public class PropertyValue
    {
        private string name;
        private object value;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }
}
