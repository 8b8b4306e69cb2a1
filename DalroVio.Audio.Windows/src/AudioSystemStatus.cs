/*
 * Holds an audio system's status: a name, local and remote entity lists and a list of feature
 * statuses, each exposed through a read-write property, plus a WasFileLastVersion flag.
 */
using DalroVio.Audio.Entities.Status;
using System;
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Serialization;

namespace DalroVio.Audio.Windows
{
    /// <summary>
    /// Marked [Serializable], so standard .NET serialization stores the private backing fields.
    /// </summary>
    [Serializable]
    [VersionAgnosticSerializable]
    public class AudioSystemStatus
    {
        private List<AudioSystemStatusEntity> m_Entities;
        private List<BaseStatus> m_Features;
        private String m_Name;
        private List<AudioSystemStatusRemoteEntity> m_RemoteEntities;

        public String Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public List<AudioSystemStatusEntity> Entities
        {
            get { return m_Entities; }
            set { m_Entities = value; }
        }

        public List<BaseStatus> Features
        {
            get { return m_Features; }
            set { m_Features = value; }
        }

        public List<AudioSystemStatusRemoteEntity> RemoteEntities
        {
            get { return m_RemoteEntities; }
            set { m_RemoteEntities = value; }
        }
        public Boolean WasFileLastVersion { get; set; }




        /// <summary>
        /// Starts all three lists empty so callers can add to them without null checks; Name stays
        /// null and WasFileLastVersion false until assigned, and setters may still replace any list
        /// with null.
        /// </summary>
        public AudioSystemStatus()
        {
            m_Entities = new List<AudioSystemStatusEntity>();
            m_RemoteEntities = new List<AudioSystemStatusRemoteEntity>();
            m_Features = new List<BaseStatus>();
        }
    }
}
