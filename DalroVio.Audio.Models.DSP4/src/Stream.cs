namespace DalroVio.Audio.Models.DSP4;

using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.DSP4.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using System;
using System.Collections.Generic;

/// <summary>
/// A single digital stream whose level, direction and signal presence are tracked as remote
/// components of the hosting entity model.
/// </summary>
public class Stream : ComponentContainer
{
    /// <summary>
    /// Gets the parent object in a tree component container hierarchy.
    /// </summary>
    public IComponentContainer Parent { get; private set; }

    /// <summary>
    /// Gets the amplitude level.
    /// </summary>
    /// <remarks>
    /// The amplitude is express in the range [0;1].
    /// </remarks>
    public RemoteComponent<Double> Amplitude { get; private set; }

    /// <summary>
    /// Gets the direction.
    /// </summary>
    /// <remarks>
    /// The direction is expressed as a boolean value:
    /// <para/>
    /// - a false value means input-to-speaker direction. This is the normal situation;
    /// <para/>
    /// - a true value means speaker-to-input direction. The value will be present when a digital output on a sound engine is selected and digitally connected to a digital input on the same sound engine.
    /// </remarks>
    public RemoteComponent<bool> Direction { get; private set; }

    /// <summary>
    /// Gets the signal presence.
    /// </summary>
    /// <remarks>
    /// The signal presence is expressed as a boolean value:
    /// <para/>
    /// - a true value means that signal is presence;
    /// <para/>
    /// - a false value means that there is no signal at all on the relative input.
    /// </remarks>
    public RemoteComponent<bool> SignalPresence { get; private set; }

    /// <summary>
    /// The stream index.
    /// </summary>
    /// <remarks>
    /// If the value is -1 it identifies an invalid or unconfigured stream.
    /// </remarks>
    public int Index { get; private set; }

    /// <summary>
    /// Initializes a new instance of <see cref="Stream"/> class.
    /// </summary>
    public Stream(IComponentContainer parent, int index)
    {
        // Parent is not checked for null here; a null parent fails later inside component
        // initialization.
        this.Parent = parent;
        this.Index = index;

        // Components are created in the constructor, so constructing a stream throws unless an
        // ancestor entity with a component-aware model exists.
        this.InitializeComponents();
    }

    /// <inheritdoc />
    protected override IEnumerable<IComponent> GetComponents()
    {
        // The order here is the order in which the container enumerates its components.
        yield return this.Amplitude;
        yield return this.Direction;
        yield return this.SignalPresence;
    }

    private void InitializeComponents()
    {
        // The search starts at the parent, not at this stream, so the stream itself is never
        // matched as the entity.
        var entity = this.Parent.ParentOrDefault<IComponentContainer>(p => p is IEntity) as IEntity;
        if (entity is null)
            throw new InvalidOperationException("Unable to retrieve a proper entity hosting the component container");

        if (!(entity.Model is IComponentAwareEntityModel componentModel))
            throw new InvalidOperationException("Unable to retrieve a proper model for the component container");

        this.Amplitude = new RemoteComponent<Double>(this, componentModel.GetStateDetails<NumericalStateDetails>(DigitalInputAmplitudeStateDescriptor.Instance));
        this.Direction = new RemoteComponent<Boolean>(this, componentModel.GetStateDetails<BooleanStateDetails>(DigitalInputDirectionStateDescriptor.Instance));
        this.SignalPresence = new RemoteComponent<Boolean>(this, componentModel.GetStateDetails<BooleanStateDetails>(DigitalInputSignalPresenceStateDescriptor.Instance));
    }

    /// <inheritdoc />
    protected override IComponentContainer GetParent()
    {
        return this.Parent;
    }

    /// <inheritdoc />
    protected override string GetContainerName()
    {
        // An index of -1 yields the name "Stream -1".
        return "Stream " + this.Index;
    }

    /// <summary>
    /// Resets the current state so that it will become locally unknown.
    /// </summary>
    public void ResetRemoteState()
    {
        // Only the amplitude is reset; direction and signal presence keep their current remote
        // state.
        this.Amplitude.ResetRemoteState();
    }

    /// <summary>
    /// Callback to notify the signal presence bit needs to be overridden.
    /// </summary>
    public void _OnLinkDown()
    {
        this.Amplitude.InvalidateRemoteState();
        this.Direction.InvalidateRemoteState();
        // Signal presence is set to false before being invalidated, so the last known value reads
        // as no signal while the link is down, rather than a stale true.
        this.SignalPresence.UpdateRemoteState(false);
        // Invalidation follows the update so the false value is still marked as not confirmed by
        // the device.
        this.SignalPresence.InvalidateRemoteState();
    }
}
