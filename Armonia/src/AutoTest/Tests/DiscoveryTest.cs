/*
 * Measures how quickly discovery connects a given number of remote entities. When any remote
 * entities exist, BeforeExecuteTest clears them through the shell and pauses WaitAfterClearAll
 * seconds. ExecuteTest resets the counter and the event, listens for found entities, and starts
 * discovery. It then blocks until enough Connected events signal the event or until
 * ValidationMaxTime seconds pass. AfterExecuteTest removes every handler, and validation compares
 * Duration with ValidationMaxTime.
 */
using Armonia.UI.Shell;
using Caliburn.Micro;
using DalroVio.Diagnostics.Logging;
using DalroVio.Network;
using DalroVio.Network.EventArguments;
using System;
using System.Threading;

namespace Armonia.AutoTest.Tests
{
    public class DiscoveryTest : BaseTest
    {
        /// <summary>
        /// Set by Entity_Connected once the connection count reaches ExpectedDevices, which
        /// releases the wait in ExecuteTest.
        /// </summary>
        private readonly AutoResetEvent m_autoReset = new AutoResetEvent(false);
        private int m_connectedEntities;

        public int ValidationMaxTime { get; set; }

        public int ExpectedDevices { get; set; }

        public int WaitAfterClearAll { get; set; }

        private void CommunicationManager_RemoteEntityFound(object sender, RemoteEntityFoundEventArgs e)
        {
            AutoTestLogger.GetInstance().AddLog($"Remote entity {e.Entity.CommunicationId} found!", LogMessageType.Information);

            // Removing the handlers before adding them keeps an entity reported more than once
            // from being counted twice per connection.
            e.Entity.Connected -= Entity_Connected;
            e.Entity.Disconnected -= Entity_Disconnected;

            e.Entity.Connected += Entity_Connected;
            e.Entity.Disconnected += Entity_Disconnected;
        }

        private void Entity_Disconnected(object sender, RemoteEntityDisconnectedEventArgs e)
        {
            m_connectedEntities--;
            AutoTestLogger.GetInstance().AddLog($"Remote entity {e.Entity.CommunicationId} disconnected! Now are {m_connectedEntities} entities connected.", LogMessageType.Information);
        }

        private void Entity_Connected(object sender, RemoteEntityConnectedEventArgs e)
        {
            m_connectedEntities++;
            AutoTestLogger.GetInstance().AddLog($"Remote entity {e.Entity.CommunicationId} connected! Now are {m_connectedEntities} entities connected.", LogMessageType.Information);
            // With ExpectedDevices at 3, the third connection releases the wait; with 0 or less,
            // the first one does.
            if (m_connectedEntities >= ExpectedDevices)
            {
                m_autoReset.Set();
            }
        }

        public override void AfterExecuteTest(Model.Host host)
        {
            host.AudioSystem.CommunicationManager.RemoteEntityFound -= CommunicationManager_RemoteEntityFound;
            foreach (var remoteEntity in host.AudioSystem.CommunicationManager.RemoteEntities)
            {
                remoteEntity.Connected -= Entity_Connected;
                remoteEntity.Disconnected -= Entity_Disconnected;
            }
        }

        public override bool BeforeExecuteTest(Model.Host host)
        {
            // With no remote entities there is nothing to clear, so the pause is skipped.
            if (host.AudioSystem.CommunicationManager.RemoteEntities.Count <= 0)
                return true;

            IoC.Get<IShell>().RemoveAndUnlinkAll();
            Thread.Sleep(TimeSpan.FromSeconds(WaitAfterClearAll));
            return true;
        }

        public override void ExecuteTest(Model.Host host)
        {
            m_connectedEntities = 0;
            m_autoReset.Reset();
            host.AudioSystem.CommunicationManager.RemoteEntityFound += CommunicationManager_RemoteEntityFound;
            host.AudioSystem.CommunicationManager.Discovery();

            // The result of WaitOne is ignored; a timeout is detected only because Duration then
            // reaches ValidationMaxTime.
            m_autoReset.WaitOne(TimeSpan.FromSeconds(ValidationMaxTime));
        }

        public override bool ValidateTest(Model.Host host)
        {
            return Duration.TotalSeconds < ValidationMaxTime;
        }
    }
}
