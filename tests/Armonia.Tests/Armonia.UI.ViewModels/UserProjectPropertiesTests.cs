using Armonia.Tests.WebSDKOAuth;
using Armonia.UI.ViewModels.ProjectProperties;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    // The identity service is reached through the process-wide token manager.
    [Collection("Caliburn IoC")]
    public class UserProjectPropertiesTests
    {
        // Runs each continuation at once and keeps what an async void method throws, as a UI
        // context would rethrow it; Completed is set when every async void method has ended.
        private sealed class CatchingContext : SynchronizationContext
        {
            private int m_running;
            public readonly List<Exception> Thrown = new();
            public readonly ManualResetEventSlim Completed = new();

            public override void Post(SendOrPostCallback d, object state)
            {
                try { d(state); }
                catch (Exception ex) { lock (Thrown) Thrown.Add(ex); }
            }

            public override void OperationStarted() => Interlocked.Increment(ref m_running);

            public override void OperationCompleted()
            {
                if (Interlocked.Decrement(ref m_running) == 0)
                    Completed.Set();
            }
        }

        [Fact]
        public void CheckUser_WhenTheLookupFails_KeepsTheFlagsAndThrowsNothing()
        {
            using var peer = IdentityTests.IdentityPeer(_ => (503, ""));
            var row = new UserProjectPropertiesWrapper { Email = "ann@example.org" };
            var context = new CatchingContext();
            var previous = SynchronizationContext.Current;

            SynchronizationContext.SetSynchronizationContext(context);
            try { row.CheckUser(); }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }

            Assert.True(context.Completed.Wait(TimeSpan.FromSeconds(20)));
            Assert.Equal("/api/account/checkusername", Assert.Single(peer.Requests).PathAndQuery);
            lock (context.Thrown) Assert.Empty(context.Thrown);
            Assert.True(row.Registered);
            Assert.False(row.InvitationInPending);
        }
    }
}
