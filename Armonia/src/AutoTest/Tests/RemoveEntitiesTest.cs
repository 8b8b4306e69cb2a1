/*
 * Removes each entity collected by the base setup from the host's audio system. ExecuteTest
 * records whether every removal succeeded, and ValidateTest reports that result afterwards.
 */
using Armonia.Model;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;

namespace Armonia.AutoTest.Tests
{
    public class RemoveEntitiesTest : BaseEntityTest
    {
        private bool m_removeResult;
        private string m_uniqueId;

        public override void ExecuteTest(Host host)
        {
            // Each failed entity is logged and the loop goes on. Only the last failing UniqueId is
            // kept.
            m_removeResult = true;
            foreach (var entity in m_entities)
            {
                if (host.AudioSystem.RemoveEntity(entity) == false)
                {
                    m_removeResult = false;
                    m_uniqueId = entity.UniqueId;

                    AutoTestLogger.GetInstance().AddLog($"Fail to remove entity {m_uniqueId}", LogMessageType.Error);
                }
            }
        }

        /// <summary>
        /// Only meaningful after ExecuteTest has run. The field starts false, so calling this first
        /// reports failure.
        /// </summary>
        public override bool ValidateTest(Host host)
        {
            return m_removeResult;
        }
    }
}
