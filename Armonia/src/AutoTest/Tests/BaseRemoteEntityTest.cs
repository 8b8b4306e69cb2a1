/*
 * Base class for tests that act on remote entities. BeforeExecuteTest fills m_remoteEntities with
 * the targets, and AfterExecuteTest clears the list after each attempt. With no EntitiesIds, every
 * known remote entity is a target. Otherwise each configured UniqueId must match, with one
 * discovery and recheck allowed when any is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Armonia.Model;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Diagnostics.Logging;

namespace Armonia.AutoTest.Tests
{
    public abstract class BaseRemoteEntityTest : BaseTest
    {
        protected List<RemoteEntityWrapper> m_remoteEntities;

        protected BaseRemoteEntityTest()
        {
            m_remoteEntities = new List<RemoteEntityWrapper>();
            EntitiesIds = new List<string>();
            // Number of seconds to wait after starting a discovery before looking again.
            WaitAfterDiscovery = 10;
        }

        public List<string> EntitiesIds { get; set; }
        public int WaitAfterDiscovery { get; set; }

        public override void AfterExecuteTest(Host host)
        {
            base.AfterExecuteTest(host);
            // Needed because BeforeExecuteTest only appends. Without this, the next attempt would
            // add its targets on top of the previous list.
            m_remoteEntities.Clear();
        }

        public override bool BeforeExecuteTest(Host host)
        {
            if (!EntitiesIds.Any())
            {
                // Fails when the audio system knows no remote entity at all.
                m_remoteEntities.AddRange(host.AudioSystem.RemoteEntities);
                if (m_remoteEntities.Any())
                    return true;
                AutoTestLogger.GetInstance().AddLog("No remote entity found.", LogMessageType.Error);
                return false;
            }
            // Stays true only if every id matches. The first miss clears the partial list and
            // leaves the loop.
            var atLeastOne = true;
            foreach (var entitiesId in EntitiesIds)
            {
                var remEntity =
                    host.AudioSystem.RemoteEntities.FirstOrDefault(x => x.UniqueId.Equals(entitiesId));
                if (remEntity != null)
                {
                    m_remoteEntities.Add(remEntity);
                    continue;
                }
                atLeastOne = false;
                m_remoteEntities.Clear();
                break;
            }
            if (atLeastOne)
                return true;
            AutoTestLogger.GetInstance().AddLog("Some remote entities not found. Try to discover.", LogMessageType.Information);

            // After discovery and the wait, every id must match. Example: with ids A and B, where
            // B was missing, the list holds A and B only if B now appears. Otherwise the missing
            // id is logged, the list is cleared and false is returned.
            host.AudioSystem.CommunicationManager.Discovery();
            Thread.Sleep(TimeSpan.FromSeconds(WaitAfterDiscovery));
            foreach (var entitiesId in EntitiesIds)
            {
                var remEntity =
                    host.AudioSystem.RemoteEntities.FirstOrDefault(x => x.UniqueId.Equals(entitiesId));
                if (remEntity != null)
                {
                    m_remoteEntities.Add(remEntity);
                    continue;
                }
                AutoTestLogger.GetInstance().AddLog(string.Format("No remote entity dicovered for unique id {0}.", entitiesId), LogMessageType.Error);
                m_remoteEntities.Clear();
                return false;
            }
            return true;
        }
    }
}
