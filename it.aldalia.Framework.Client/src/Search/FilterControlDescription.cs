/*
 * Serializable description of a filter control: a name, a class name, a flag for searching when
 * the control changes, and a list of property values. Only the list gets a value in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using it.aldalia.Framework.Client.Functions;

namespace it.aldalia.Framework.Client.Search
{
    [Serializable]
    public class FilterControlDescription
    {
        private List<PropertyValue> properties;
        private string name;
        private string className;
        private bool performSearchOnChanged;

        public FilterControlDescription()
        {
            // The list starts empty rather than null, so callers can add to Properties right after
            // construction.
            this.properties = new List<PropertyValue>();
        }

        public List<PropertyValue> Properties
        {
            get { return properties; }
            // The setter swaps in whatever list it is given, including null, which replaces the
            // empty default.
            set { properties = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string ClassName
        {
            get { return className; }
            set { className = value; }
        }

        public bool PerformSearchOnChanged
        {
            get { return performSearchOnChanged; }
            set { performSearchOnChanged = value; }
        }
    }
}
