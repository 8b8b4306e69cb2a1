using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using DalroVio.Events;
using DalroVio.Events.Declarations;
using DalroVio.Events.Enums;
using DalroVio.Events.Logging;
using DalroVio.Events.Manager;
using DalroVio.Events.Models;
using DalroVio.Interfaces;
using DalroVio.Mathematics;
using DalroVio.Serialization;
using DalroVio.Utilities;
using DalroVio.WebSDK.EventsManager;
using Armonia.Tests.WebSDK;
using Newtonsoft.Json.Linq;
using System.Reflection;
using Xunit;

namespace Armonia.Tests.Events
{
    public class Level : INotifyPropertyChanged, IEventDefinitionProvider
    {
        double m_Value = 50;
        public event PropertyChangedEventHandler PropertyChanged;
        public double Value { get => m_Value; set { m_Value = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value))); } }
        public List<EventDefinition> Definitions { get; } = new();
        public IEnumerable<EventDefinition> GetEventDefinitions() => Definitions;
        public override string ToString() => "Level";
    }

    [Export(typeof(IProvideProjectInfos))]
    public class ProjectInfos : IProvideProjectInfos
    {
        public event EventHandler<DalroVio.ComponentModel.ValueChangedEventArgs<Guid>> ProjectIdChanged { add { } remove { } }
        public event EventHandler<DalroVio.ComponentModel.ValueChangedEventArgs<Guid>> ProjectVersionIdChanged { add { } remove { } }
        public string ProjectName => "Project";
        public Guid ProjectId => Guid.Empty;
        public Guid ProjectVersionId => Guid.Empty;
        public Guid ProjectFolderId => Guid.Empty;
        public bool IsCloudProject => false;
        public string ProjectCompany => null;
        public string ProjectLocation => null;
        public string ProjectLatLon => null;
        public string ProjectNotes => null;
        public string ProjectType => null;
        public string ContactCompany => null;
        public string ContactEmail => null;
        public string ContactName => null;
        public string ContactPhone => null;
        public DateTime LastModifiedDateTime { get; set; }
        public bool ExcludeLocalHost { get; set; }
        public int ViewsHostsSort { get; set; }
        public bool ViewsHostsIsSortAsc { get; set; }
        public bool IsShownViewsHostTab { get; set; }
    }


    [Export(typeof(IProvideSessionId))]
    public class Session : IProvideSessionId
    {
        public static readonly Guid Id = Guid.NewGuid();
        public Guid SessionId => Id;
    }

    // the service provider is global: the classes that set their own share one collection and set it per test
    [Collection("Caliburn IoC")]
    public class EventTests
    {
        public EventTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(ProjectInfos), typeof(Session)) });

        // Out of [0..100] turns on; back inside (5..90) turns off.
        static EventDefinition OutOfRange(string id, Severity severity = Severity.Warning) => new EventDefinition(id, "G", new ComparableObservableCondition<Level, double>(
            null, null, (t, o, p) => p == nameof(Level.Value), o => o.Value, new Range<double>(0, 5), new Range<double>(90, 100),
            severity, Severity.Message, TimeSpan.Zero, TimeSpan.Zero, AutoEvaluationMode.Forced));

        [Fact]
        public void ManagerTracksActiveEventsAndHistoryOfAMonitoredObject()
        {
            var level = new Level();
            level.Definitions.Add(OutOfRange("E-manager"));
            EventManager.Istance.StartMonitoring(level);
            try
            {
                level.Value = 120;
                var active = Assert.Single(EventManager.Istance.ActiveEvents, a => a.Definition.EventId == "E-manager");
                Assert.Equal(Severity.Warning, active.Evaluation.Severity);

                level.Value = 50;
                Assert.DoesNotContain(EventManager.Istance.ActiveEvents, a => a.Definition.EventId == "E-manager");
                var states = EventManager.Istance.EventRegistry.Where(e => e.EventId == "E-manager").Select(e => e.State);
                Assert.Equal(new[] { EventState.Activated, EventState.Deactivated }, states);
            }
            finally
            {
                EventManager.Istance.StopMonitoring(level);
            }
        }

        [Theory]
        [InlineData(new double[] { 120 }, true)]
        [InlineData(new double[] { 120, 95 }, true)]   // inside the upper band: stays on
        [InlineData(new double[] { 120, 101 }, true)]
        [InlineData(new double[] { 120, 50 }, false)]
        [InlineData(new double[] { 95 }, false)]       // inside the upper band: stays off
        [InlineData(new double[] { -1, 3 }, true)]
        public void ComparableConditionHasHysteresis(double[] values, bool active)
        {
            var level = new Level();
            var definition = OutOfRange("E-h");
            var sentry = new Sentry(level, definition);
            foreach (double v in values)
                level.Value = v;
            Assert.Equal(active, sentry.GetConditionToken(definition).IsActive);
        }

        [Fact]
        public void EventLogKeepsItsLastEntriesAndReadsBackFromXml()
        {
            var level = new Level { Value = 120 };
            var definition = OutOfRange("E-log");
            var sentry = new Sentry(level, definition);
            var log = new EventLog { MaxCount = 2 };
            foreach (double v in new double[] { 120, 50, 130 })
            {
                level.Value = v;
                log.Add(definition.GetLogEntry(sentry.Evaluate(definition)));
            }

            var back = Serializer<EventLog>.LoadXmlString(Serializer<EventLog>.GetXml(log));
            Assert.Equal(new[] { EventState.Deactivated, EventState.Activated }, back.Select(e => e.State));
            Assert.Equal(new[] { Severity.Message, Severity.Warning }, back.Select(e => e.Severity));
            Assert.All(back, e => Assert.Equal(("E-log", "Level", "Project"), (e.EventId, e.Source, e.ProjectName)));
        }

        [Fact]
        public void DeclarationCompilesItsExpressionsIntoAWorkingCondition()
        {
            Assert.NotNull(typeof(DalroVio.Entities.LinkState).Assembly.Location); // the helper code imports DalroVio.Entities, loaded in the program
            string level = typeof(Level).FullName;
            var declaration = new ComparableObservableEventDeclaration<Level, double>("E-decl", "G",
                $"o => o is {level}", $"(object t, out {level} o) => {{ o = t as {level}; return o != null; }}",
                "(t, o, p) => p == \"Value\"", "o => o.Value",
                new Range<double>(0, 5), new Range<double>(90, 100), Severity.Error, Severity.Message, TimeSpan.Zero, TimeSpan.Zero, AutoEvaluationMode.Forced);

            EventDefinition definition = declaration.Build(out string[] messages);
            Assert.True(definition != null, string.Join(Environment.NewLine, messages));

            var target = new Level();
            var sentry = new Sentry(target, definition);
            target.Value = 150;
            Assert.True(sentry.GetConditionToken(definition).IsActive);
            Assert.Equal(Severity.Error, sentry.GetConditionToken(definition).Severity);
        }

        [Fact]
        public void MultiValueDeclarationCompilesItsEvaluator()
        {
            Assert.NotNull(typeof(DalroVio.Entities.LinkState).Assembly.Location);
            string level = typeof(Level).FullName;
            var declaration = new MultiValueObservableEventDeclaration<Level>("E-mv", "G", null,
                $"(object t, out {level} o) => {{ o = t as {level}; return o != null; }}", null,
                "o => new object[] { o.Value }", $"s => new MultiValueObservableEvaluation<{level}>(s, (double)s.Values[0] > 100, Severity.Error)",
                TimeSpan.Zero, TimeSpan.Zero, AutoEvaluationMode.Forced);

            EventDefinition definition = declaration.Build(out string[] messages);
            Assert.True(definition != null, string.Join(Environment.NewLine, messages));

            var target = new Level();
            var sentry = new Sentry(target, definition);
            target.Value = 150;
            Assert.True(sentry.GetConditionToken(definition).IsActive);
        }

        [Fact]
        public void MultiDeclarationReadsBackFromXmlWithoutIndentation()
        {
            var written = new SingleValueMultiObservableEventDeclaration("E-xml", "G", null, new[] { "a", "b", "c" }, new[] { "f", "g", "h" },
                new[] { "x", "y", "z" }, "e", TimeSpan.Zero, TimeSpan.Zero, AutoEvaluationMode.Forced);
            var xml = new System.Text.StringBuilder();
            using (var writer = System.Xml.XmlWriter.Create(xml, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true }))
                written.WriteXml(writer);

            var read = new SingleValueMultiObservableEventDeclaration();
            using (var reader = System.Xml.XmlReader.Create(new StringReader(xml.ToString())))
            {
                reader.MoveToContent();
                read.ReadXml(reader);
            }
            Assert.Equal(written.Extractors, read.Extractors);
            Assert.Equal(written.EventFilters, read.EventFilters);
            Assert.Equal(written.ValueExtractors, read.ValueExtractors);
            Assert.Equal(written.Evaluator, read.Evaluator);
        }

        [Fact]
        public void MultiConditionIsActiveWhenAllItsConditionsAre()
        {
            var level = new Level { Value = 120 };
            var definition = new EventDefinition("E-multi", "G",
                new MultiCondition(TimeSpan.Zero, TimeSpan.Zero, OutOfRange("a").Condition, OutOfRange("b", Severity.Error).Condition));
            var sentry = new Sentry(level, definition);

            var evaluation = sentry.Evaluate(definition);
            Assert.True(evaluation.IsActive);
            Assert.Equal(Severity.Error, evaluation.Severity);
        }

        static void Until(Func<bool> done)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (!done() && DateTime.UtcNow < end) Thread.Sleep(20);
            Assert.True(done());
        }

        [Fact]
        public void NotifierSendsEachTargetTheEventsOfItsLevels_AndSendsAFailedBatchAgain()
        {
            var status = 500;
            using var peer = new LocalPeer(_ => (status, status == 200 ? "{\"Code\":0}" : ""));
            peer.Redirect(EventsClient.Istance);
            var notifier = EventNotificationManager.Instance;
            foreach (var (name, level) in new[] { ("ann", EventNotificationLevel.Highs), ("bob", EventNotificationLevel.Lows | EventNotificationLevel.Alarms), ("off", EventNotificationLevel.None) })
                notifier.Targets.Add(new EventNotificationTarget { Name = name, Email = name + "@example.org", NotificationLevel = level });
            var monitored = new Level();
            monitored.Definitions.AddRange(new[] { OutOfRange("E-high"), OutOfRange("E-low", Severity.Message) });
            notifier.StartMonitoring(EventManager.Istance);
            EventManager.Istance.StartMonitoring(monitored);
            monitored.Value = 120;
            monitored.Value = 50;
            EventManager.Istance.StopMonitoring(monitored);
            notifier.StopMonitoring(EventManager.Istance);

            // The 10-minute timer's callback, run now.
            var flush = typeof(EventNotificationManager).GetMethod("sendTimerCallback", BindingFlags.NonPublic | BindingFlags.Instance)!;
            var queue = (EventLog)typeof(EventNotificationManager).GetField("m_eventQueue", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(notifier)!;
            flush.Invoke(notifier, new object[] { null });
            Until(() => peer.Requests.Count == 1 && queue.Count == 4);
            status = 200;
            flush.Invoke(notifier, new object[] { null });
            Until(() => peer.Requests.Count == 2);

            var sent = JObject.Parse(peer.Requests[1].Body);
            var events = ((JObject)sent["Events"]).Properties().ToLookup(p => (int)p.Value["Severity"], p => p.Name);
            Assert.Equal(Session.Id, (Guid)sent["SessionId"]);
            Assert.Equal(4, JObject.Parse(peer.Requests[0].Body)["Events"].Count());
            Assert.Equal((2, 2), (events[0].Count(), events[1].Count()));
            Assert.Equal(new[] { "ann:" + string.Join(",", events[1]), "bob:" + string.Join(",", events[0]) },
                sent["Targets"].Select(t => $"{t["Name"]}:{string.Join(",", t["Events"])}"));
            Assert.Empty(queue);
        }

        // A notifier whose first send fails with an exception, as a network or mail failure does.
        class ThrowingOnceNotifier : BaseEventNotificationManager
        {
            public readonly List<int> Batches = new();
            public ThrowingOnceNotifier() : base(100, 10) { }
            protected override Task<bool> NotifyEvents(List<EventLogEntry> events)
            {
                Batches.Add(events.Count);
                return Batches.Count == 1 ? throw new IOException("mail server unreachable") : Task.FromResult(true);
            }
        }

        [Fact]
        public void NotifierKeepsABatchWhoseSendThrows_AndSendsItAtTheNextTick()
        {
            var level = new Level { Value = 120 };
            var definition = OutOfRange("E-throw");
            var unsent = new EventLog();
            unsent.Add(definition.GetLogEntry(new Sentry(level, definition).Evaluate(definition)));
            var path = Path.GetTempFileName();
            Serializer<EventLog>.SaveXml(unsent, path);
            var notifier = new ThrowingOnceNotifier();
            notifier.SetUnsentEventsStorePath(path);

            var tick = typeof(BaseEventNotificationManager).GetMethod("sendTimerCallback", BindingFlags.NonPublic | BindingFlags.Instance)!;
            tick.Invoke(notifier, new object[] { null });
            tick.Invoke(notifier, new object[] { null });

            Assert.Equal(new[] { 1, 1 }, notifier.Batches);
        }
    }
}
