/*
 * Holds the layout-setting model and its XML form. LayoutSettingCollection stores setting objects
 * that can be searched by subtype and predicate, and LayoutSettings wraps one such collection as
 * XAML content. LayoutInfo, LayoutSettingsInfo and SettingInfo are the XmlSerializer shapes: a
 * group holds per-layout entries, and each entry holds named settings with either a single Value
 * or a list of CollectionMember strings. PropertyLayoutSetting reads and writes a named public CLR
 * property by reflection, optionally on an ancestor of an exact type. It turns the property's
 * value, or references to other layouts, into SettingInfo records.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using DalroVio.Windows;

namespace DalroVio.Controls.Layout
{
    public sealed class LayoutSettingCollection : Collection<BaseLayoutSetting> {
        /// <summary>
        /// Returns the first item, in insertion order, that is a T and passes the predicate. The
        /// predicate is called only for items of type T; on a miss, result is null and the method
        /// returns false.
        /// </summary>
        public bool TryFind<T>(Predicate<T> predicate, out T result) where T : BaseLayoutSetting
        {
            foreach (var item in this)
            {
                if (item is T && predicate((T)item))
                {
                    result = (T)item;
                    return true;
                }
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Finds <see cref="BaseLayoutSetting"/> in collection that satisfies <paramref name="predicate"/>.
        /// </summary>
        /// <typeparam name="T"><see cref="BaseLayoutSetting"/> objects to search for.</typeparam>
        /// <param name="predicate">The <see cref="Predicate{T}"/> that defines the conditions of the <see cref="BaseLayoutSetting"/> to search for. </param>
        /// <returns>The first <see cref="BaseLayoutSetting"/> that satisfies <paramref name="predicate"/> if found; otherwise null</returns>
        public T Find<T>(Predicate<T> predicate) where T : BaseLayoutSetting
        {
            foreach (var item in this)
            {
                if (item is T && predicate((T)item))
                {
                    return (T)item;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Settings is the content property, so XAML can place setting elements directly inside
    /// LayoutSettings. The property has no setter, so content goes into the collection created by
    /// the constructor.
    /// </summary>
    [System.Windows.Markup.ContentProperty("Settings")]
    [XmlRoot("LayoutSettings")]
    public class LayoutSettings
    {
        private LayoutSettingCollection m_Settings;
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [XmlElement("LayoutSettingCollection")]
        public LayoutSettingCollection Settings
        {
            get { return m_Settings; }
        }

        public LayoutSettings()
        {
            m_Settings = new LayoutSettingCollection(); 
        }
    }

    /// <summary>
    /// The root of the saved XML: a GroupName attribute plus one LayoutSettings element per list
    /// entry, with no wrapper element because XmlElement is applied to a list.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("LayoutInfo", IsNullable = false)]
    [Serializable]
    public class LayoutInfo
    {

        private string m_GroupName;

        /// <summary>
        /// Created empty in the constructor, so a document with no LayoutSettings elements still
        /// deserializes to an empty list.
        /// </summary>
        private List<LayoutSettingsInfo> m_LayoutSettings;
        
        [System.Xml.Serialization.XmlElementAttribute("LayoutSettings")]
        public List<LayoutSettingsInfo> LayoutSettings
        {
            get { return this.m_LayoutSettings; }
            set { this.m_LayoutSettings = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GroupName
        {
            get { return m_GroupName; }
            set { this.m_GroupName = value;}
        }

        public LayoutInfo()
        {
            m_LayoutSettings = new List<LayoutSettingsInfo>();
        }
    }

    /// <summary>
    /// One saved layout: identifying attributes, one Setting element per SettingInfo, and a
    /// LayoutSetting child element, which is the only member not marked as an attribute.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [Serializable]
    public class LayoutSettingsInfo
    {

        /// <summary>
        /// VERSION is a constant and is not serialized; the Version attribute is a separate stored
        /// value that is 0 in a new instance.
        /// </summary>
        public const int VERSION = 1;
        private string m_LayoutID;
        private int m_version;
        private string m_LayoutSetting;

        /// <summary>
        /// Both flags start true, and XmlSerializer assigns only the attributes present, so an
        /// entry without them deserializes with both true.
        /// </summary>
        private bool m_AutoGenerates = true;
        private bool m_PersistentLife = true;

        private List<SettingInfo> m_Settings;

        private string m_Type;


        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LayoutID
        {
            get { return this.m_LayoutID; }
            set { this.m_LayoutID = value;}
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Version
        {
            get { return this.m_version; }
            set { this.m_version = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("Setting")]
        public List<SettingInfo> Settings
        {
            get { return m_Settings; }
            set { m_Settings = value; }
        }

        public string LayoutSetting
        {
            get { return this.m_LayoutSetting; }
            set { this.m_LayoutSetting = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AutoGenerates {
            get { return m_AutoGenerates; }
            set { this.m_AutoGenerates = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool PersistentLife {
            get { return this.m_PersistentLife; }
            set { this.m_PersistentLife = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type { 
            get { return m_Type; }
            set { m_Type = value; }
        }

        public LayoutSettingsInfo()
        {
            m_Settings = new List<SettingInfo>();
        }
    }

    /// <summary>
    /// One named value in a saved layout: a scalar goes into the Value element and list items into
    /// repeated CollectionMember elements. UIElementReference is set by SerializeReference and
    /// SerializeReferences, where the stored strings are layout IDs.
    /// </summary>
    [Serializable]
    public class SettingInfo
    {
        public string Value { get; set; }

        [XmlElement("CollectionMember")]
        public List<string> Values { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool UIElementReference
        {
            get; set;
        }

        public SettingInfo()
        {
            // Values starts as an empty list, so SerializeValue can add items without a null
            // check.
            Values = new List<string>();
        }
    }

    public class PropertyLayoutSetting : BaseLayoutSetting
    {
        public string PropertyName { get; set; }
        
        public PropertyLayoutSetting()
        {
        }
        
        /// <summary>
        /// Each shorter constructor forwards to the five-argument one, filling what it omits with
        /// false, an empty group name or a null source type; the empty group name becomes the
        /// default group there.
        /// </summary>
        public PropertyLayoutSetting(string propertyName) : this(propertyName, false, String.Empty, null, false)
        {
        }

        public PropertyLayoutSetting(string propertyName, bool uiElementReference)
            : this(propertyName, uiElementReference, string.Empty, null, false)
        {
        }

        public PropertyLayoutSetting(string propertyName, bool uiElementReference, string groupName)
            : this(propertyName, uiElementReference, groupName, null, false)
        {
        }

        public PropertyLayoutSetting(string propertyName, bool uiElementReference, string groupName, Type sourceType)
            : this(propertyName, uiElementReference, groupName, sourceType, false)
        {
        }

        /// <summary>
        /// Initializes new instance of <see cref="PropertyLayoutSetting"/>
        /// </summary>
        /// <param name="propertyName">Name of the property to serialize.</param>
        /// <param name="uiElementReference">Determines whether to restore a <see cref="DependencyObject"/> or not.</param>
        /// <param name="groupName">The <see cref="LayoutInfo.GroupName"/> property whom this setting belongs to.</param>
        /// <param name="sourceType">Source of property to serialize if other that dependency container.</param>
        public PropertyLayoutSetting(string propertyName, bool uiElementReference, string groupName, Type sourceType, bool replaceExisting)
        {
            PropertyName = propertyName;
            UIElementReference = uiElementReference;
            SourceType = sourceType;
            ReplaceExisting = replaceExisting;
            
            // if group name is not provided, add as default.
            GroupName = String.IsNullOrEmpty(groupName) ? LayoutManager.DefaultGroupName : groupName;
        }

        public override void Set(DependencyObject obj, object value)
        {
            // With SourceType set, FindParent selects an object whose runtime type equals
            // SourceType exactly, so an instance of a subclass doesn't match.
            if (SourceType != null) {
                obj = VisualTreeHelper.FindParent<DependencyObject>(
                    obj,
                    o => o.GetType() == SourceType);
            }

            if (obj == null)
                throw new ArgumentException("Error: Dependency object is null.");

            var propInfo = obj.GetType().GetProperty(PropertyName);

            if(propInfo == null)
                throw new ArgumentException("Error: Cannot find '" + PropertyName + "' in '" + obj + "'");

            // A null or non-list value is assigned directly when the property has a setter. A list
            // value never replaces the property's collection, even on a writable property; the
            // branch below merges it in. A non-list value for a read-only property reaches the
            // ApplicationException at the end.
            if ((value == null && propInfo.CanWrite) || (propInfo.CanWrite && !typeof(System.Collections.IList).IsAssignableFrom(value.GetType()))) {
                propInfo.SetValue(obj, value, null);
            } else if (typeof(System.Collections.IList).IsAssignableFrom(value.GetType())) {
                try {
                    var collection = ((System.Collections.IList) propInfo.GetValue(obj, null));

                    // A null collection is created from the property type and assigned back to the
                    // property when it has a setter.
                    if (collection == null)
                    {
                        collection = Activator.CreateInstance(propInfo.PropertyType) as System.Collections.IList;
                        if (propInfo.CanWrite)
                            propInfo.SetValue(obj, collection, null);
                    }

                    var list = (System.Collections.IList)value;

                    // For example, merging ["a","b"] into an existing ["b"] gives ["b","a"]; with
                    // ReplaceExisting, the collection is cleared first and ends as ["a","b"].
                    if (ReplaceExisting)
                    {
                        collection.Clear();
                    }

                    if (typeof(System.Collections.IList).IsAssignableFrom(propInfo.PropertyType))
                    {
                        foreach (var item in list)
                        {
                            // Items the collection already Contains are skipped, so restoring the
                            // same setting twice doesn't add duplicates.
                            if (!collection.Contains(item))
                                collection.Add(item);
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                    // Reached when the collection refuses changes, as WPF's ItemCollection does
                    // while ItemsSource is set. The items then go into the ItemsSource of a
                    // DataContext that implements IListProvider, with the same clearing and
                    // duplicate rules. Otherwise the call returns with nothing changed.
                    if (obj is FrameworkElement)
                    {
                        var listProvider = (obj as FrameworkElement).DataContext as IListProvider;

                        if (listProvider != null)
                        {
                            if (ReplaceExisting)
                            {
                                listProvider.ItemsSource.Clear();
                            }

                            if (typeof(System.Collections.IList).IsAssignableFrom(propInfo.PropertyType))
                            {
                                var list = (System.Collections.IList)value;
                                foreach (var item in list)
                                {
                                    if (!listProvider.ItemsSource.Contains(item))
                                        listProvider.ItemsSource.Add(item);
                                }
                            }
                        }
                    }
                }

            }
            else
                throw new ApplicationException("Unable to set '" + PropertyName + "' with value '" + value + "'");

           
        }

        public override object Get(DependencyObject obj)
        {
            // This is the same ancestor lookup as in Set, so Get and Set act on the same object
            // for one setting.
            if (SourceType != null) {
                obj = VisualTreeHelper.FindParent<DependencyObject>(
                    obj,
                    o => o.GetType() == SourceType);
            }

            if (obj == null)
                throw new ArgumentException("Error: Dependency object is null.");

            var propInfo = obj.GetType().GetProperty(PropertyName);

            if (propInfo == null)
                throw new ArgumentException("Error: Cannot find '" + PropertyName + "' in '" + obj + "'");

            // The value is returned as is, including null; a collection comes back as the
            // property's own instance.
            var value = propInfo.GetValue(obj, null);
           
            return value;
        }

        public override SettingInfo SerializeValue(DependencyObject dObj)
        {
            var setting = new SettingInfo();

            var value = Get(dObj);
            
            // A null value leaves both Value and Values empty, so only Name and Type are written.
            if (value != null)
            {
                // Each list item becomes one CollectionMember string; any other value becomes the
                // single Value.
                if (typeof(System.Collections.IList).IsAssignableFrom(value.GetType()))
                {
                    foreach (var item in (System.Collections.IList)value)
                    {
                        setting.Values.Add(CreateStringRepresentation(item));
                    }
                }
                else
                {
                    setting.Value = CreateStringRepresentation(value);
                }
            }
            setting.Name = PropertyName;
           
            // Values and references carry the same Type text; UIElementReference is what tells
            // them apart.
            setting.Type = "CLR property";
           
            return setting;
        }

        public override SettingInfo SerializeReference(string layoutId)
        {
            var setting = new SettingInfo();
            setting.Name = PropertyName;
            setting.Type = "CLR property";
            setting.Value = layoutId;
            // The ID of another layout is stored in place of the property's value.
            setting.UIElementReference = true;

            return setting;
        }

        public override SettingInfo SerializeReferences(List<string> layoutIds)
        {
            var setting = new SettingInfo();
            setting.Name = PropertyName;
            setting.Type = "CLR property";
            // The caller's list itself becomes Values, so later changes to that list show up in
            // this setting.
            setting.Values = layoutIds;
            setting.UIElementReference = true;

            return setting;
        }
    }
}
