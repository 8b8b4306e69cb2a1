using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using DalroVio.Xml.Serialization;

namespace DalroVio.Controls.Layout
{
    /// <summary>
    /// Saves and restores the layout of the elements that carry layout settings.
    /// </summary>
    /// <remarks>
    /// A layout is a <see cref="LayoutInfo" />: one <see cref="LayoutSettingsInfo" /> per layout id. The entries read
    /// by <see cref="Deserialize(XmlReader)" /> are kept until <see cref="Purge" /> or <see cref="ClearAll" /> drops
    /// them and are written again by <see cref="Serialize(XmlWriter, bool)" />; the entries of the layout read last
    /// also answer <see cref="TryGetPropertyValueFromLastLoadedLayout{T}" />.
    /// </remarks>
    public static class LayoutManager
    {
        /// <summary>
        /// Group of the settings that name no group of their own.
        /// </summary>
        public const string DefaultGroupName = "Default";

        /// <summary>
        /// How <see cref="Purge" /> matches the layout ids.
        /// </summary>
        public enum RemoveMode
        {
            /// <summary>
            /// Only the entry whose id is the given one.
            /// </summary>
            Exact,

            /// <summary>
            /// Every entry whose id starts with the given text.
            /// </summary>
            StartsWith
        }

        /// <summary>
        /// Name of the setting holding an element's horizontal position on its designer.
        /// </summary>
        private const string LeftSettingName = "Left";

        /// <summary>
        /// The GUID an id starts with: the id of the entity the element shows, followed by the element's suffix.
        /// </summary>
        private static readonly Regex m_leadingGuid = new Regex("^[0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12}");

        /// <summary>
        /// The entries written by the next save, by layout id.
        /// </summary>
        private static readonly Dictionary<string, LayoutSettingsInfo> m_layouts = new Dictionary<string, LayoutSettingsInfo>();

        /// <summary>
        /// The group each kept entry was loaded in, by layout id.
        /// </summary>
        private static readonly Dictionary<string, string> m_groups = new Dictionary<string, string>();

        /// <summary>
        /// The entries of the layout read last, by layout id.
        /// </summary>
        private static readonly Dictionary<string, LayoutSettingsInfo> m_lastLoaded = new Dictionary<string, LayoutSettingsInfo>();

        #region Serialize

        /// <summary>
        /// Writes the kept entries: all of them when <paramref name="allGroups" /> is true, else only those of
        /// <see cref="DefaultGroupName" />.
        /// </summary>
        public static void Serialize(XmlWriter writer, bool allGroups)
        {
            var info = new LayoutInfo { GroupName = allGroups ? null : DefaultGroupName };
            foreach (var pair in m_layouts)
            {
                if (allGroups || m_groups[pair.Key] == DefaultGroupName)
                {
                    info.LayoutSettings.Add(pair.Value);
                }
            }

            getSerializer().Serialize(writer, info);
        }

        /// <summary>
        /// Writes the kept entries of the given entities: those whose layout id starts with one of
        /// <paramref name="layoutIds" />.
        /// </summary>
        public static void Serialize(XmlWriter writer, IEnumerable<string> layoutIds)
        {
            var ids = layoutIds.ToList();
            var info = new LayoutInfo();
            foreach (var pair in m_layouts)
            {
                if (ids.Any(id => pair.Key.StartsWith(id, StringComparison.Ordinal)))
                {
                    info.LayoutSettings.Add(pair.Value);
                }
            }

            getSerializer().Serialize(writer, info);
        }

        #endregion

        #region Deserialize

        /// <summary>
        /// Reads a layout, keeps its entries and makes it the last loaded layout.
        /// </summary>
        public static void Deserialize(XmlReader reader)
        {
            Deserialize(reader, null, null);
        }

        /// <summary>
        /// Reads a layout whose entities got new ids: an entry whose layout id (or referenced layout id) starts with
        /// <paramref name="oldIds" />[i] gets <paramref name="newIds" />[i] in its place. With null lists the ids
        /// stay as read.
        /// </summary>
        public static void Deserialize(XmlReader reader, List<string> oldIds, List<string> newIds)
        {
            var info = read(reader);
            if (oldIds != null && newIds != null)
            {
                changeIds(info, id =>
                {
                    for (int i = 0; i < oldIds.Count; i++)
                    {
                        if (id.StartsWith(oldIds[i], StringComparison.Ordinal))
                        {
                            return newIds[i] + id.Substring(oldIds[i].Length);
                        }
                    }

                    return id;
                });
            }

            load(info);
        }

        /// <summary>
        /// Reads a layout as a template: the GUID each layout id starts with is replaced by a new one (the same old
        /// GUID always by the same new one), and the elements are moved right past what the designers already show.
        /// </summary>
        /// <param name="reader">The layout.</param>
        /// <param name="maximumWidths">By designer, the right edge of the items it already shows.</param>
        /// <returns>Old GUID to new GUID.</returns>
        public static Dictionary<string, string> DeserializeChangingLayoutIds(XmlReader reader, Dictionary<string, double> maximumWidths)
        {
            var info = read(reader);
            var newGuids = new Dictionary<string, string>();
            changeIds(info, id =>
            {
                var match = m_leadingGuid.Match(id);
                if (!match.Success)
                {
                    return id;
                }

                if (!newGuids.TryGetValue(match.Value, out var newGuid))
                {
                    newGuid = Guid.NewGuid().ToString();
                    newGuids.Add(match.Value, newGuid);
                }

                return newGuid + id.Substring(match.Length);
            });

            // The layout does not record which designer an element sits on, so every element is moved by the
            // widest designer content, which keeps it clear of the items on any designer.
            var offset = maximumWidths == null || maximumWidths.Count == 0 ? 0d : maximumWidths.Values.Max();
            if (offset != 0d)
            {
                foreach (var setting in info.LayoutSettings.SelectMany(entry => entry.Settings).Where(s => s.Name == LeftSettingName && !s.UIElementReference))
                {
                    if (double.TryParse(setting.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var left))
                    {
                        setting.Value = (left + offset).ToString("R", System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }

            load(info);
            return newGuids;
        }

        #endregion

        #region Clear

        /// <summary>
        /// Drops every kept entry and the last loaded layout.
        /// </summary>
        public static void ClearAll()
        {
            m_layouts.Clear();
            m_groups.Clear();
            m_lastLoaded.Clear();
        }

        /// <summary>
        /// Drops the entries of <paramref name="layoutId" />, from the kept entries and from the last loaded layout.
        /// </summary>
        public static void Purge(string layoutId, RemoveMode mode)
        {
            Func<string, bool> matches = mode == RemoveMode.StartsWith
                ? id => id.StartsWith(layoutId, StringComparison.Ordinal)
                : id => id == layoutId;

            foreach (var id in m_layouts.Keys.Where(matches).ToList())
            {
                m_layouts.Remove(id);
                m_groups.Remove(id);
            }

            foreach (var id in m_lastLoaded.Keys.Where(matches).ToList())
            {
                m_lastLoaded.Remove(id);
            }
        }

        #endregion

        #region Last loaded layout

        /// <summary>
        /// Reads the value the last loaded layout holds for <paramref name="property" /> of the element
        /// <paramref name="layoutId" />, converted from its saved text. False (and the default value) when the layout
        /// holds no such value or the text does not convert to <typeparamref name="T" />.
        /// </summary>
        public static bool TryGetPropertyValueFromLastLoadedLayout<T>(string layoutId, string property, out T value)
        {
            value = default(T);
            if (layoutId == null || !m_lastLoaded.TryGetValue(layoutId, out var entry))
            {
                return false;
            }

            var setting = entry.Settings?.FirstOrDefault(s => s.Name == property);
            if (setting?.Value == null)
            {
                return false;
            }

            // The reverse of BaseLayoutSetting.CreateStringRepresentation.
            var converter = TypeDescriptor.GetConverter(typeof(T));
            if (!converter.CanConvertFrom(typeof(string)))
            {
                return false;
            }

            try
            {
                value = (T)converter.ConvertFromInvariantString(setting.Value);
                return true;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is NotSupportedException)
            {
                value = default(T);
                return false;
            }
        }

        #endregion

        #region Private method(s)

        private static System.Xml.Serialization.XmlSerializer getSerializer()
        {
            return XmlSerializerCache.Default.GetSerializer(typeof(LayoutInfo));
        }

        private static LayoutInfo read(XmlReader reader)
        {
            return (LayoutInfo)getSerializer().Deserialize(reader);
        }

        /// <summary>
        /// Applies <paramref name="change" /> to each entry's layout id and to the layout ids its settings reference.
        /// </summary>
        private static void changeIds(LayoutInfo info, Func<string, string> change)
        {
            foreach (var entry in info.LayoutSettings)
            {
                if (entry.LayoutID != null)
                {
                    entry.LayoutID = change(entry.LayoutID);
                }

                foreach (var setting in entry.Settings.Where(s => s.UIElementReference))
                {
                    if (setting.Value != null)
                    {
                        setting.Value = change(setting.Value);
                    }

                    setting.Values = setting.Values.Select(v => v == null ? null : change(v)).ToList();
                }
            }
        }

        /// <summary>
        /// Keeps the entries of <paramref name="info" /> (replacing those of the same ids) and makes them the last
        /// loaded layout.
        /// </summary>
        private static void load(LayoutInfo info)
        {
            var group = String.IsNullOrEmpty(info.GroupName) ? DefaultGroupName : info.GroupName;
            m_lastLoaded.Clear();
            foreach (var entry in info.LayoutSettings.Where(e => e.LayoutID != null))
            {
                m_layouts[entry.LayoutID] = entry;
                m_groups[entry.LayoutID] = group;
                m_lastLoaded[entry.LayoutID] = entry;
            }
        }

        #endregion
    }
}
