/*
 * Holds ten string values, a name and nine identifiers, for one remote entity. Each value is
 * exposed through a plain get/set property over a private field. The class is marked serializable,
 * and it also carries a version-agnostic attribute from DalroVio.Serialization. TryGetSerial is
 * the only logic: it reads one pipe-separated segment out of UniqueId.
 */
using System;

namespace DalroVio.Audio.Windows
{
    [Serializable]
    [DalroVio.Serialization.VersionAgnosticSerializable]
    public class AudioSystemStatusRemoteEntity
    {
        public string Id
        {
            get
            {
                return m_Id;
            }
            set
            {
                m_Id = value;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public string UniqueId
        {
            get
            {
                return m_UniqueId;
            }
            set
            {
                m_UniqueId = value;
            }
        }

        public string ModelId
        {
            get
            {
                return m_ModelId;
            }
            set
            {
                m_ModelId = value;
            }
        }

        public string CommunicationId
        {
            get
            {
                return m_CommunicationId;
            }
            set
            {
                m_CommunicationId = value;
            }
        }

        public string ProtocolId
        {
            get
            {
                return m_ProtocolId;
            }
            set
            {
                m_ProtocolId = value;
            }
        }

        public string LinkId
        {
            get
            {
                return m_LinkId;
            }
            set
            {
                m_LinkId = value;
            }
        }

        public string RemoteableEntityId
        {
            get
            {
                return m_RemoteableEntityId;
            }
            set
            {
                m_RemoteableEntityId = value;
            }
        }

        public string EntityGuid
        {
            get
            {
                return m_EntityGuid;
            }
            set
            {
                m_EntityGuid = value;
            }
        }

        /// <summary>
        /// The easy-swap id the remote entity was added with (empty when none).
        /// </summary>
        public string EasySwapId
        {
            get
            {
                return m_EasySwapId;
            }
            set
            {
                m_EasySwapId = value;
            }
        }

        /// <summary>
        /// Returns the second pipe-separated segment of UniqueId, or an empty string when UniqueId
        /// holds no pipe. For example, "A|B|C" gives "B", while "A" and "" both give "".
        /// </summary>
        public string TryGetSerial()
        {
            string ret = "";

            // The setter stores whatever it receives, so if UniqueId was set to null this Split
            // call throws a NullReferenceException.
            string[] splitted = UniqueId.Split('|');
            if (splitted.Length > 1)
            {
                ret = splitted[1];
            }

            return ret;
        }

        /// <summary>
        /// All ten backing fields start as empty strings. An unassigned property therefore reads as
        /// "", and TryGetSerial can split an unassigned UniqueId without a null check.
        /// </summary>
        private string m_CommunicationId = "";
        private string m_EntityGuid = "";
        private string m_EasySwapId = "";
        private string m_Id = "";
        private string m_LinkId = "";
        private string m_ModelId = "";
        private string m_Name = "";
        private string m_ProtocolId = "";
        private string m_RemoteableEntityId = "";
        private string m_UniqueId = "";
    }
}
