/*
 * Gathers the remoteable entities a test will run against and waits for each to be ready before
 * the test executes. With no configured ids, every entity in the host's audio system that becomes
 * ready in time is taken. Otherwise each id is matched against entity LinkId values. On any miss,
 * the base class preparation runs, and each of its remote wrappers is either found as a linked
 * entity or added through the shell. Subclasses read the result from m_entities, which is emptied
 * after each test.
 */
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Armonia.AutoTest.Tests
{
    public abstract class BaseEntityTest : BaseRemoteEntityTest
    {
        /// <summary>
        /// Seconds slept between readiness checks and after asking the shell to add an entity.
        /// </summary>
        private const int WAIT_TIME = 10;
        /// <summary>
        /// Entities the current test acts on; filled by BeforeExecuteTest and cleared by
        /// AfterExecuteTest.
        /// </summary>
        protected List<RemoteableEntity> m_entities;

        protected BaseEntityTest()
        {
            m_entities = new List<RemoteableEntity>();
        }

        /// <summary>
        /// Check if entity is inizialized. The check is retried 3 times, waiting 10sec each time. If the entity isn't initialized after this time, the function return false.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static bool IsInitialized(RemoteableEntity entity)
        {
            var check = 0;
            // Example of the timing: if the entity stays busy, the counter goes 1, 2, 3 with a
            // 10-second sleep each time, and the fourth check returns false, so the wait is about
            // 30 seconds at most.
            while (entity.IsInitializing || entity.IsBusy)
            {
                if (check >= 3)
                {
                    AutoTestLogger.GetInstance().AddLog($"Entity {entity.UniqueId} still busy or inizializing", LogMessageType.Error);
                    return false;
                }
                check++;
                AutoTestLogger.GetInstance().AddLog($"Entity {entity.UniqueId} is initializing or busy. Waiting {WAIT_TIME}s then retry. Attempt: {check}", LogMessageType.Information);
                Thread.Sleep(TimeSpan.FromSeconds(WAIT_TIME));
            }

            return true;
        }

        private bool tryAddAndInitialize(IAudioPluginHost host, RemoteEntityWrapper wrapper, out RemoteableEntity entity)
        {
            // The shell is asked to add and link the wrapper, then a fixed wait gives the audio
            // system time to create the entity before it is looked up by LinkId.
            IoC.Get<Armonia.UI.Shell.IShell>().AddAndLink(wrapper);
            Thread.Sleep(TimeSpan.FromSeconds(WAIT_TIME));

            // When this returns false, the out entity may still be set if it was found but never
            // became ready.
            entity = host.AudioSystem.Entities.OfType<RemoteableEntity>().FirstOrDefault(x => x.LinkId != null && x.LinkId.Equals(wrapper.UniqueId));
            if (entity != null)
                return IsInitialized(entity);

            AutoTestLogger.GetInstance().AddLog($"Can't add entity for unique id {wrapper.UniqueId}.", LogMessageType.Error);
            return false;
        }

        public override void AfterExecuteTest(Armonia.Model.Host host)
        {
            base.AfterExecuteTest(host);
            m_entities.Clear();
        }

        public override bool BeforeExecuteTest(Armonia.Model.Host host)
        {
            // No ids configured: every entity is a candidate, and the step fails only if none of
            // them becomes ready.
            if (EntitiesIds.Any() == false)
            {
                //Take all entities
                foreach (var entity in host.AudioSystem.Entities.OfType<RemoteableEntity>())
                {
                    if (IsInitialized(entity))
                        m_entities.Add(entity);
                }

                if (m_entities.Any())
                    return true;

                AutoTestLogger.GetInstance().AddLog("No entity found!", LogMessageType.Error);
                return false;
            }

            bool result = true;
            //take from list
            foreach (var entitiesId in EntitiesIds)
            {
                // The first id with no ready entity empties the partial list, so the fallback
                // below starts from an empty m_entities.
                var entity = host.AudioSystem.Entities.OfType<RemoteableEntity>().FirstOrDefault(x => x.LinkId != null && x.LinkId.Equals(entitiesId));
                if (entity == null || IsInitialized(entity) == false)
                {
                    result = false;
                    m_entities.Clear();
                    break;
                }
                m_entities.Add(entity);
            }

            if (result)
                return true;

            AutoTestLogger.GetInstance().AddLog("Some entities are missing in the workspace. Try to add.", LogMessageType.Information);

            // The base preparation must succeed before m_remoteEntities is read below.
            if (base.BeforeExecuteTest(host) == false)
                return false;

            foreach (var remoteEntity in m_remoteEntities.ToList())
            {
                var entity = host.AudioSystem.Entities.OfType<RemoteableEntity>().FirstOrDefault(x => x.LinkId != null && x.LinkId.Equals(remoteEntity.UniqueId));
                // An entity that is already linked is taken as it is, without the readiness check
                // used for newly added ones.
                if (entity != null)
                {
                    m_entities.Add(entity);
                    continue;
                }

                AutoTestLogger.GetInstance().AddLog($"Entity {remoteEntity.UniqueId} is missing in the workspace. Try to add.", LogMessageType.Information);

                if (tryAddAndInitialize(host, remoteEntity, out entity))
                {
                    m_entities.Add(entity);
                    AutoTestLogger.GetInstance().AddLog($"Entity {remoteEntity.UniqueId} added", LogMessageType.Information);
                    continue;
                }

                // A single entity that cannot be added fails the whole preparation and leaves both
                // lists empty.
                m_entities.Clear();
                m_remoteEntities.Clear();
                return false;
            }

            AutoTestLogger.GetInstance().AddLog("All requested entities added", LogMessageType.Information);
            return true;
        }
    }
}
