/*
 * Tests adding remote entities to the audio system: they must all be added within
 * ValidationMaxTime seconds, and memory use after the run may grow by at most MaxMemoryDifference.
 * BeforeExecuteTest discovers entities if none are known, removes configured ones already in the
 * system so they can be added again, lets the base class pick the targets, then records a memory
 * baseline. ExecuteTest subscribes to EntityAdded, starts the add, and blocks on an AutoResetEvent
 * until the handler counts enough additions or the time runs out. AfterExecuteTest unsubscribes
 * before the attempt is validated.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Armonia.Model;
using Armonia.UI;
using Armonia.UI.Shell;
using Caliburn.Micro;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Utilities;

namespace Armonia.AutoTest.Tests
{
    public class AddEntitiesTest : BaseRemoteEntityTest
    {
        /// <summary>
        /// Signalled by AudioSystem_EntityAdded; ExecuteTest waits on it.
        /// </summary>
        private readonly AutoResetEvent m_autoReset = new AutoResetEvent(false);
        private int m_entitiesAddedd;
        private int m_entitiesToAdd;
        private double m_initialMemory;
        public int ValidationMaxTime { get; set; }
        public int MaxMemoryDifference { get; set; }

        private void AudioSystem_EntityAdded(object sender, EntityAddedEventArgs e)
        {
            var entity = e.Entity as RemoteableEntity;
            if (entity == null)
                return;
            AutoTestLogger.GetInstance().AddLog(string.Format("Entity {0} addedd!", entity.LinkId), LogMessageType.Information);
            // Any RemoteableEntity addition is counted, not only the targets. The event is set
            // once the count reaches the number of targets.
            m_entitiesAddedd++;
            if (m_entitiesAddedd >= m_entitiesToAdd)
                m_autoReset.Set();
        }

        public override void AfterExecuteTest(Host host)
        {
            base.AfterExecuteTest(host);
            // Removing the handler keeps later attempts from stacking subscriptions and counting
            // each addition twice.
            host.AudioSystem.EntityAdded -= AudioSystem_EntityAdded;
        }

        public override bool BeforeExecuteTest(Host host)
        {
            if (!EntitiesIds.Any() && !host.AudioSystem.RemoteEntities.Any())
            {
                IoC.Get<IShell>().DiscoveryRemoteEntities();
                Thread.Sleep(TimeSpan.FromSeconds(WaitAfterDiscovery));
            }
            // Configured entities already present, matched by LinkId, are removed so this attempt
            // measures a fresh add.
            var entities =
                host.AudioSystem.Entities.OfType<RemoteableEntity>().Where(x => x.LinkId != null && EntitiesIds.Contains(x.LinkId)).ToList();
            host.AudioSystem.RemoveEntities(entities);

            // The base class fills m_remoteEntities. On failure no memory baseline is taken.
            var success = base.BeforeExecuteTest(host);
            if (!success)
                return false;
            // The baseline is taken after the same PGC.Collect call that ValidateTest uses, so
            // both readings are made the same way.
            PGC.Collect();
            m_initialMemory = Process.GetCurrentProcess().GetUsedMemory();
            AutoTestLogger.GetInstance().AddLog(string.Format("Initial memory used: {0}Mb", m_initialMemory), LogMessageType.Information);

            return true;
        }

        public override void ExecuteTest(Host host)
        {
            m_entitiesToAdd = m_remoteEntities.Count;
            m_entitiesAddedd = 0;
            m_autoReset.Reset();
            AutoTestLogger.GetInstance().AddLog(
                string.Format("{0} Remote entity found! I'll try to add all.", m_entitiesToAdd), LogMessageType.Information);
            host.AudioSystem.EntityAdded += AudioSystem_EntityAdded;
            // Only the counts are compared. When the targets number as many as all known remote
            // entities, everything is added, sorted by name; otherwise only the listed targets
            // are.
            if (m_entitiesToAdd == host.AudioSystem.RemoteEntities.Count)
                IoC.Get<IShell>().AddAndLinkAll(RemoteEntitySortBy.Name);
            else
                IoC.Get<IShell>().AddAndLink(m_remoteEntities.ToList());
            // The wait result is ignored; a timeout simply returns, and ValidateTest then judges
            // by the measured duration.
            m_autoReset.WaitOne(TimeSpan.FromSeconds(ValidationMaxTime));
        }

        public override bool ValidateTest(Host host)
        {
            // Example: with ValidationMaxTime 30 and a duration of 31.5 s, the test fails without
            // checking memory.
            if (Duration.TotalSeconds > ValidationMaxTime)
                return false;
            PGC.Collect();
            var finalMem = Process.GetCurrentProcess().GetUsedMemory();
            AutoTestLogger.GetInstance().AddLog(string.Format("End memory used: {0}Mb", finalMem), LogMessageType.Information);
            var diff = finalMem - m_initialMemory;
            AutoTestLogger.GetInstance().AddLog(string.Format("{0}Mb of memory not collected", diff), diff <= MaxMemoryDifference ? LogMessageType.Information : LogMessageType.Error);
            // Example: a baseline of 120 and a final reading of 135 give a difference of 15, which
            // fails against a MaxMemoryDifference of 10.
            return diff <= MaxMemoryDifference;
        }
    }
}
