namespace DalroVio.Audio.Models.DSP4;

using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.DSP4.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using System;
using System.Collections.Generic;

/// <summary>
/// Represents a physical RJ-45 port on the device.
/// </summary>
public sealed class RJ45Port : ComponentContainer
{
    /// <summary>
    /// Gets the parent object in a tree component container hierarchy.
    /// </summary>
    public IComponentContainer Parent { get; private set; }

    /// <summary>
    /// The RJ-45 link state.
    /// </summary>
    public RemoteComponent<RJ45LinkState> LinkState { get; private set; }

    /// <summary>
    /// Initializes a new instance of <see cref="RJ45Port"/> class.
    /// </summary>
    /// <param name="parent">The parent component container hierarchy.</param>
    public RJ45Port(IComponentContainer parent)
    {
        // The parent must be set before component initialization, which walks up from this port
        // through the parent chain to find the hosting entity.
        if (parent is null)
            throw new ArgumentNullException(nameof(parent));

        this.Parent = parent;

        this.InitializeComponents();
    }

    private void InitializeComponents()
    {
        // The search starts from this container itself, so the lookup fails with an exception when
        // no ancestor implements IEntity.
        var entity = (this as IComponentContainer).ParentOrDefault<IComponentContainer>(x => x is IEntity) as IEntity;
        if (entity is null)
            throw new InvalidOperationException("Unable to retrieve a proper parent entity");

        if (!(entity.Model is IComponentAwareEntityModel componentModel))
            throw new InvalidOperationException("The model does not support components");

        // The link state takes its allowed values from the model's details for the shared link
        // state descriptor.
        this.LinkState = new RemoteComponent<RJ45LinkState>(this, componentModel.GetStateDetails<EnumerableStateDetails<RJ45LinkState>>(RJ45LinkStateStateDescriptor.Instance));
    }

    /// <inheritdoc />
    protected override IEnumerable<IComponent> GetComponents()
    {
        // Only the link state is exposed as a child component of the port.
        yield return this.LinkState;
    }

    /// <inheritdoc />
    protected override IComponentContainer GetParent()
    {
        return this.Parent;
    }

    /// <inheritdoc />
    protected override string GetContainerName()
    {
        return $"RJ45 port";
    }
}
