using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;

namespace DalroVio.Controls.Layout
{
    /// <summary>
    /// One value of an element that a layout saves and restores.
    /// </summary>
    public abstract class BaseLayoutSetting
    {
        /// <summary>
        /// True when the value is another element, saved by its layout id rather than by value.
        /// </summary>
        public bool UIElementReference { get; set; }

        /// <summary>
        /// When set, the value is read from and written to the nearest ancestor of this type instead of
        /// the element itself.
        /// </summary>
        public Type SourceType { get; set; }

        /// <summary>
        /// For list values: true when restoring replaces the list's items, false when it adds the
        /// missing ones.
        /// </summary>
        public bool ReplaceExisting { get; set; }

        /// <summary>
        /// Layout group the setting is saved in.
        /// </summary>
        public string GroupName { get; set; }

        public abstract void Set(DependencyObject obj, object value);

        public abstract object Get(DependencyObject obj);

        public abstract SettingInfo SerializeValue(DependencyObject dObj);

        public abstract SettingInfo SerializeReference(string layoutId);

        public abstract SettingInfo SerializeReferences(List<string> layoutIds);

        /// <summary>
        /// Culture-independent text of a value, through the type converter of its type.
        /// </summary>
        protected string CreateStringRepresentation(object value)
        {
            if (value == null)
            {
                return null;
            }

            var converter = TypeDescriptor.GetConverter(value.GetType());
            if (converter.CanConvertTo(typeof(string)))
            {
                return converter.ConvertToInvariantString(value);
            }

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
