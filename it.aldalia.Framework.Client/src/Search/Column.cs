/*
 * Serializable description of a column: the property it reads, its display label, its width and a
 * format string. Each value sits in a plain field behind a get/set property, with no checks or
 * defaults.
 */
using System;

namespace it.aldalia.Framework.Client.Search
{
    [Serializable]
    public class Column
    {
        private string propertyName;
        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
        }
        private string label;
        public string Label
        {
            get { return label; }
            set { label = value; }
        }


        /// <summary>
        /// Width is stored as given, so zero or negative values pass through unchanged.
        /// </summary>
        private int width;
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        private string formatString;
        public string FormatString
        {
            get
            {
                return formatString;
            }
            set
            {
                formatString = value;
            }
        }
    }
}
