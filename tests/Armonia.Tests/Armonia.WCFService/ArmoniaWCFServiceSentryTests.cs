using System.ComponentModel;
using System.Reflection;
using Armonia.WCFService;
using Armonia.WCFService.Common;
using DalroVio;
using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Entities.Components.Base;
using Xunit;

namespace Armonia.Tests.WCFService
{
    public class ArmoniaWCFServiceSentryTests
    {
        public class ModelProxy : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args) =>
                method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }

        public class Probe : INotifyPropertyChanged
        {
            private int m_Level;
            public event PropertyChangedEventHandler PropertyChanged;
            public int Level { get => m_Level; set { m_Level = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Level))); } }
        }

        // An entity whose one sentry fails (evaluator throws) when the probe level goes negative.
        private class Speaker : RemoteableEntity, ISupportWCFMechanicalSettings
        {
            public readonly Probe Probe = new Probe();
            public WCFSentry Sentry;
            public Speaker() : base(DispatchProxy.Create<IEntityModel, ModelProxy>()) { }
            public override IEnumerable<AlarmSentry> GetAlarmsSentries() => new AlarmSentry[0];
            protected override RemoteableComponent.WithCommand<string> CreateNameComponent() => null;
            protected override Command GetInitializationCommand() => null;
            public void WrapMechanicalDataIntoMe(double mechanicalData) { }
            public IEnumerable<WCFSentry> GetWCFSentries()
            {
                Sentry = new WCFSentry(this, new INotifyPropertyChanged[] { Probe }, new[] { "Level" },
                    v => (int)((object[])v)[0] < 0 ? throw new InvalidOperationException() : new Pair<MeasureState, bool>(MeasureState.Signal, true));
                yield return Sentry;
            }
        }

        // A sentry of an initialized entity is reset when it fails; once the entity is removed it is not.
        [Fact]
        public void FailedSentryIsResetUntilEntityRemoved()
        {
            var service = new ArmoniaWCFService();
            var speaker = new Speaker();
            service.OnAudioSystemEntityAdded(null, new EntityAddedEventArgs(speaker));
            service.OnEntityInitializationSucceeded(speaker, new InitializationSucceededEventArgs(speaker, null, null, false));
            speaker.Probe.Level = -1;
            Assert.Equal(MeasureState.NoSignal, speaker.Sentry.MeasureState);

            service.OnAudioSystemEntityRemoved(null, new EntityRemovedEventArgs(speaker));
            speaker.Probe.Level = 1;
            speaker.Probe.Level = -2;
            Assert.Equal(MeasureState.Failed, speaker.Sentry.MeasureState);
        }
    }
}
