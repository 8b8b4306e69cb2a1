/*
 * Pairs a collection of items with an optional type. TypeXslTransform serializes each non-empty
 * source with that type, or with the first item's runtime type when it is null.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace it.aldalia.Util.Xml.Xsl
{
    public class TypeXslTransformDataSource
    {
        private Type _specifiedType = null;
        private ICollection _items = null;

        /// <summary>
        /// No type given, so serialization uses the first item's runtime type.
        /// </summary>
        public TypeXslTransformDataSource(ICollection items) : this(null, items) { }

        public TypeXslTransformDataSource(Type specifiedType, ICollection items)
        {
            this._specifiedType = specifiedType;
            this._items = items;
        }

        public Type SpecifiedType
        {
            get { return _specifiedType; }
            set { _specifiedType = value; }
        }

        public ICollection Items
        {
            get { return _items; }
            set { _items = value; }
        }
    }
}
