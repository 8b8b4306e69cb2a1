/*
 * Exposes three shared ComponentResourceKey objects, owned by ViewKeys with "VIEW_"-prefixed ids,
 * for locating view resources; a dictionary entry with the same owner type and id matches each
 * key.
 */
using System.Windows;

namespace Armonia.Common
{
    public static class ViewKeys
    {
        public static ComponentResourceKey RemoteEntities
        {
            get { return m_RemoteEntities; }
        }
        public static ComponentResourceKey Entities
        {
            get { return m_Entities; }
        }
        public static ComponentResourceKey Models
        {
            get { return m_Models; }
        }
        /// <summary>
        /// These fields are filled during type initialization, before any getter above can run.
        /// </summary>
        private static readonly ComponentResourceKey m_RemoteEntities = new ComponentResourceKey(typeof(ViewKeys), "VIEW_RemoteEntities");
        private static readonly ComponentResourceKey m_Entities = new ComponentResourceKey(typeof(ViewKeys), "VIEW_Entities");
        private static readonly ComponentResourceKey m_Models = new ComponentResourceKey(typeof(ViewKeys), "VIEW_Models");
    }
}
