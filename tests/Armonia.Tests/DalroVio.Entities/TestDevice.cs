using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Generic;

namespace Armonia.Tests.Entities;

// A small amplifier model, its entity and a test protocol handler that plays the device side.
public class SetGain : Command<double> { public SetGain(double v) : base(v) { } }
public class SetName : Command<string> { public SetName(string v) : base(v) { } }
public class GetAll : Command { }
public class GainReport : Operation { public double Gain; }
public class OtherReport : Operation { }

public class TestModel : BaseRemoteableEntityModel
{
    public override string Name => "Test amp";
    public override string ShortName => "TA";
    public override string Description => "Test amplifier";
    public override string Category => "Test";
    public override string Manufacturer => "Test";
    public override string UniqueId => "test.amp";
    public override int IdentificationTimeOut => 1000;
    public override Command IdentificationCommand => new GetAll();
    protected override void InitializePeriodicInvokes() => AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetAll(), RemoteableEntity.DefaultCanInvokePredicate, TimeSpan.FromSeconds(1)));
    protected override IEntity InternalCreateEntity(Guid? id) => new TestAmp(this, id);
    protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) { details = null; return false; }
}

public class TestAmp : SynchronizableEntity
{
    public RemoteableComponent.WithCommand<double> Gain { get; }

    public TestAmp(TestModel model, Guid? id = null) : base(model, id)
    {
        // Gain is kept within -60..10 dB; edits are sent as SetGain once initialized.
        Gain = new RemoteableComponent.WithCommand<double>(this,
            new StateDetails<double>(0, ValueCoercer<double>.Create((v, _) => Math.Clamp(v, -60, 10))),
            v => InvokeCommand(new SetGain(v)), () => !IsInitializing, "Gain");
        Register(typeof(GainReport), op => { Gain.UpdateRemoteState(((GainReport)op).Gain); return true; });
    }

    public override IEnumerable<AlarmSentry> GetAlarmsSentries() { yield return new AlarmSentry(Gain, v => (double)v > 6 ? AlarmSeverity.Warning : AlarmSeverity.None, "Gain high"); }
    protected override RemoteableComponent.WithCommand<string> CreateNameComponent() => new(this, new RemoteableNameStateDetails(this), v => InvokeCommand(new SetName(v)), "Name");
    protected override Command GetInitializationCommand() => new GetAll();
    protected override IEnumerable<IComponent> GetComponents() => base.GetComponents().Append(Gain);
}

/// The device side: collects the commands the entity sends and answers on demand.
public class TestLinker : RemoteableEntityLinker
{
    public List<Command> Sent { get; } = new();

    public void Link(RemoteableEntity entity, bool active = true)
    {
        entity.CommandInvoked += (s, a) => Sent.Add(a.Command);
        SignalLinked(entity, "dev-1", "comm-1", "proto", active, CommunicationAddress.Empty, "", "1.0", Guid.Empty);
    }

    public bool? Reply(RemoteableEntity entity, Operation op, Command to = null)
    {
        op.Command = to ?? Sent.Last();
        return entity.Execute(op);
    }

    public void Fail(RemoteableEntity entity, Command command) => SignalCommandFailed(entity, command);

    public void SetActive(RemoteableEntity entity, bool active) =>
        SignalLinkStateChanged(entity, "comm-1", CommunicationAddress.Empty, "proto", "", "1.0", Guid.Empty, active);
}
