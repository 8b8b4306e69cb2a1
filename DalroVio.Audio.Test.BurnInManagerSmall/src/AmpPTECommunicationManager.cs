/*
 * Keeps an in-memory list of remote units and answers lookups against it. The constructor creates
 * the list empty, and AddEntity appends without a duplicate check, so callers can test IsPresent
 * first. ClearEntities empties the list for reuse. Lookups return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

using System.Net.NetworkInformation;


using DalroVio.Audio.Test.PBus;
using DalroVio.Audio.Test.BurnInTypes;


namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public class AmpPTECommunicationManager
    {
        #region Private members

        private List<RemoteEntityPTE> m_RemoteEntities = null;

        #endregion

        #region Public properties

        public List<RemoteEntityPTE> RemoteEntities { get { return m_RemoteEntities; } }
        
        public RemoteEntityPTE GetBySerial(string serial)
        {
            if (null == m_RemoteEntities || m_RemoteEntities.Count <= 0) { return null; }
            // Uses an exact, case-sensitive string match and returns the first match in insertion
            // order, or null.
            return m_RemoteEntities.Find(temp => temp.Serial == serial);
        }

        public RemoteEntityPTE GetFirst()
        {
            if (null == m_RemoteEntities || m_RemoteEntities.Count <= 0) { return null; }
            return m_RemoteEntities.First<RemoteEntityPTE>();
        }

        public void AddEntity(RemoteEntityPTE entity)
        {
            m_RemoteEntities.Add(entity);
        }

        public bool IsPresent(RemoteEntityPTE entity)
        {
            // IP addresses are compared by their string form, so two separate IPAddress instances
            // of the same address match; FwVersion is not compared.
            if (null != m_RemoteEntities.Find(t => t.IpAddress.ToString() == entity.IpAddress.ToString() && t.Model == entity.Model && t.Serial == entity.Serial))
            {
                return true; 
            }
            return false;
        }

        public bool CheckExactSerial { get; set; }

        #endregion


        public void ClearEntities()
        {
            m_RemoteEntities.Clear();
        }

        public AmpPTECommunicationManager()
        {
            m_RemoteEntities = new List<RemoteEntityPTE>();
        }

    }

}
