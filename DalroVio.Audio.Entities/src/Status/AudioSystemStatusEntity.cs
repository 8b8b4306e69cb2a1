using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DalroVio.Audio.Common;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Serialization;

namespace DalroVio.Audio.Entities.Status
{
    /// <summary>
    /// One node of an entity status tree: the entity's own status, the statuses of its child
    /// containers and features, and the group, speaker, zone and sub-zone memberships saved as
    /// (owner id, name) pairs. Preset files and status files store it through the binary and
    /// version-agnostic serializers.
    /// </summary>
    [Serializable]
    [VersionAgnosticSerializable]
    public class AudioSystemStatusEntity
    {
        /// <summary>
        /// Registry key under which the entity extensions store the device family the tree was
        /// taken from.
        /// </summary>
        public const string DEVICE_FAMILY_ID_KEY = "DeviceFamilyId";

        private string m_Id = "";
        private string m_Name = "";
        private string m_ModelId = "";
        private BaseStatus m_Status;
        private List<BaseStatus> m_ChildrenStatus;
        private List<BaseStatus> m_FeaturesStatus;
        private List<Pair<string, string>> m_Groups;
        private List<Pair<string, string>> m_Speakers;

        // Files written before zones existed carry neither list, so both read back as null.
        [OptionalField]
        private List<Pair<string, string>> m_Zones;
        [OptionalField]
        private List<Pair<string, string>> m_SubZones;

        public string Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string ModelId
        {
            get { return m_ModelId; }
            set { m_ModelId = value; }
        }

        public BaseStatus Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }

        public List<BaseStatus> ChildrenStatus
        {
            get { return m_ChildrenStatus; }
            set { m_ChildrenStatus = value; }
        }

        public List<BaseStatus> FeaturesStatus
        {
            get { return m_FeaturesStatus; }
            set { m_FeaturesStatus = value; }
        }

        public List<Pair<string, string>> Groups
        {
            get { return m_Groups; }
            set { m_Groups = value; }
        }

        public List<Pair<string, string>> Speakers
        {
            get { return m_Speakers; }
            set { m_Speakers = value; }
        }

        public List<Pair<string, string>> Zones
        {
            get { return m_Zones; }
            set { m_Zones = value; }
        }

        public List<Pair<string, string>> SubZones
        {
            get { return m_SubZones; }
            set { m_SubZones = value; }
        }

        /// <summary>
        /// A fresh node has an empty status and empty lists, so callers can fill its registry at once.
        /// </summary>
        public AudioSystemStatusEntity()
        {
            m_Status = new BaseStatus();
            m_ChildrenStatus = new List<BaseStatus>();
            m_FeaturesStatus = new List<BaseStatus>();
            m_Groups = new List<Pair<string, string>>();
            m_Speakers = new List<Pair<string, string>>();
            m_Zones = new List<Pair<string, string>>();
            m_SubZones = new List<Pair<string, string>>();
        }

        /// <summary>
        /// Copies this node with its own status registry and its own lists, so keys and items can be
        /// added or removed on the copy without touching this one. The values in the registry and
        /// the list items themselves are shared.
        /// </summary>
        public AudioSystemStatusEntity ShallowClone()
        {
            return new AudioSystemStatusEntity
            {
                m_Id = m_Id,
                m_Name = m_Name,
                m_ModelId = m_ModelId,
                m_Status = cloneStatus(m_Status),
                m_ChildrenStatus = m_ChildrenStatus?.ToList(),
                m_FeaturesStatus = m_FeaturesStatus?.ToList(),
                m_Groups = m_Groups?.ToList(),
                m_Speakers = m_Speakers?.ToList(),
                m_Zones = m_Zones?.ToList(),
                m_SubZones = m_SubZones?.ToList(),
            };
        }

        /// <summary>
        /// Checks that the tree was taken from a device of the given family. Nothing is checked when
        /// no family is given or the tree stores none; a different stored family throws
        /// <see cref="InvalidFileFormatException"/> carrying both family ids.
        /// </summary>
        public void ValidateWithFamily(int? validFamily)
        {
            object storedFamily = null;
            if (!validFamily.HasValue || m_Status?.Registry == null || !m_Status.Registry.TryGetValue(DEVICE_FAMILY_ID_KEY, out storedFamily))
            {
                return;
            }

            var fileFamilyId = Convert.ToInt32(storedFamily);
            if (fileFamilyId != validFamily.Value)
            {
                throw new InvalidFileFormatException(string.Format("The status belongs to device family {0}, device family {1} was expected", fileFamilyId, validFamily.Value), fileFamilyId, validFamily.Value);
            }
        }

        /// <summary>
        /// Reads a status tree saved by <see cref="Export"/> (preset .pam files). False when the file
        /// can't be read as a status tree; a tree of another device family than
        /// <paramref name="validFamily"/> throws <see cref="InvalidFileFormatException"/>.
        /// </summary>
        public static bool Import(string path, int? validFamily, out AudioSystemStatusEntity status)
        {
            try
            {
#pragma warning disable CS0618
                status = Serializer<AudioSystemStatusEntity>.LoadBinary(path);
#pragma warning restore CS0618
            }
            catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException || e is SerializationException || e is InvalidCastException)
            {
                status = null;
            }

            if (status == null)
            {
                return false;
            }

            status.ValidateWithFamily(validFamily);
            return true;
        }

        /// <summary>
        /// Reads the status trees of a file as a list: a list of trees, or one tree (a preset .pam file saved by
        /// <see cref="Export"/>) as a list of one. False, with an empty list, when the file holds neither; each tree is
        /// checked against <paramref name="validFamily"/> as the single-tree import does.
        /// </summary>
        public static bool Import(string path, int? validFamily, out IEnumerable<AudioSystemStatusEntity> statuses)
        {
            object data;
            try
            {
#pragma warning disable CS0618
                data = Serializer<object>.LoadBinary(path);
#pragma warning restore CS0618
            }
            catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException || e is SerializationException || e is InvalidCastException)
            {
                data = null;
            }

            var single = data as AudioSystemStatusEntity;
            var list = single != null ? new List<AudioSystemStatusEntity> { single } : (data as IEnumerable<AudioSystemStatusEntity>)?.Where(s => s != null).ToList();
            statuses = list ?? new List<AudioSystemStatusEntity>();
            if (list == null)
            {
                return false;
            }

            foreach (var status in list)
            {
                status.ValidateWithFamily(validFamily);
            }
            return true;
        }

        /// <summary>
        /// Saves the status tree to a file with the version-agnostic binder, so later versions read it.
        /// </summary>
        public static void Export(AudioSystemStatusEntity status, string path)
        {
            Serializer<AudioSystemStatusEntity>.SaveBinary(status, path, VersionAgnosticSerializationBinder.Default);
        }

        private static BaseStatus cloneStatus(BaseStatus status)
        {
            if (status == null)
            {
                return null;
            }

            var blockStatus = status as BlockStatus;
            var clone = blockStatus != null ? new BlockStatus { UniqueId = blockStatus.UniqueId } : new BaseStatus();
            clone.Id = status.Id;
            clone.Replace = status.Replace;
            clone.Registry = status.Registry == null ? null : new Dictionary<string, object>(status.Registry);
            return clone;
        }
    }
}
