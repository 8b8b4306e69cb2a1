/*
 * Supplies a single shared IRack object whose only working member is the Name getter, which
 * returns the localized not-racked text on each read. Every other property accessor and method
 * throws NotImplementedException, and none of its events is ever raised. Code can hold Instance
 * wherever a rack is expected, but it must read only Name, or check for Instance before touching
 * anything else.
 */
using DalroVio.Audio.Common.Localization;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Interfaces;
using DalroVio.Events.Enums;
using DalroVio.Events.Interfaces;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Groups.UI.ViewModels
{
    internal class NullRack : IRack
    {
        #region Events

        /// <summary>
        /// These events exist only to satisfy the interface. The shown code raises none of them, so
        /// subscribing works but never fires.
        /// </summary>
        public event EventHandler<EventArgs> ContainerPathChanged;
        public event EventHandler<EntityAddedEventArgs> EntityAdded;
        public event EventHandler<EntityRemovedEventArgs> EntityRemoved;
        public event EventHandler<EntityRemovingEventArgs> EntityRemoving;

        #endregion //Events

        #region Properties

        /// <summary>
        /// Shared instance. RackWrapper.Index recognises it by type to give it index -1.
        /// </summary>
        public static readonly NullRack Instance = new NullRack();

        /// <summary>
        /// Children, Components and the other container properties throw when read, so a tree walk
        /// that descends into racks must stop at this one.
        /// </summary>
        public IEnumerable<IComponentContainer> Children => throw new NotImplementedException();

        public IEnumerable<IComponent> Components => throw new NotImplementedException();

        public string ContainerName => throw new NotImplementedException();

        public string Description => throw new NotImplementedException();

        public bool IsChildrenStatusHost => throw new NotImplementedException();

        public IComponentContainer Parent => throw new NotImplementedException();

        /// <summary>
        /// Id, UniqueId and ViewModelGroupId all throw, so this rack has to be found by reference
        /// or type rather than by identifier.
        /// </summary>
        public Guid Id => throw new NotImplementedException();

        public IEntityModel Model => throw new NotImplementedException();

        /// <summary>
        /// Returns the localized "not racked" text on each read. Setting it throws, so rename
        /// actions must exclude this rack.
        /// </summary>
        public string Name { get => ((AudioCommonTextKeys.NotRacked).GetString()); set => throw new NotImplementedException(); }

        /// <summary>
        /// Entities and Models throw on read, not on enumeration, so this rack cannot be used to
        /// list the items it labels.
        /// </summary>
        public IEnumerable<IEntity> Entities => throw new NotImplementedException();

        public IEnumerable<IEntityModel> Models => throw new NotImplementedException();

        /// <summary>
        /// Never raised, so a RackWrapper around this rack keeps the name read at construction.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public EventType EventType => throw new NotImplementedException();

        public event EventHandler<GarsalinEvent> RaiseEvent;

        public string UniqueId => throw new NotImplementedException();

        public Guid ViewModelGroupId => throw new NotImplementedException();

        #endregion //Properties

        #region Construction

        /// <summary>
        /// Private so that Instance is the only object of this type.
        /// </summary>
        private NullRack() { }

        #endregion //Construction

        #region Methods

        /// <summary>
        /// No yield is used, so each overload throws at the call rather than when its result is
        /// enumerated.
        /// </summary>
        public IEnumerable<T> FindComponents<T>() where T : IComponent
        {
            throw new NotImplementedException();
        }

        public IEnumerable<T> FindComponents<T>(Predicate<T> predicate) where T : IComponent
        {
            throw new NotImplementedException();
        }

        public IComponent GetComponentFromPath(string componentPath)
        {
            throw new NotImplementedException();
        }

        public string GetContainerPath()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Adding and removing throw instead of returning false, so no entity can be placed in or
        /// taken out of this rack, and EntityAdded, EntityRemoving and EntityRemoved never fire as
        /// a result.
        /// </summary>
        public bool AddEntity(IEntity entity)
        {
            throw new NotImplementedException();
        }

        public bool RemoveEntity(IEntity entity)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reset and CanReset both throw, so a reset loop over racks must skip this one instead of
        /// asking it through CanReset.
        /// </summary>
        public void Reset()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws before model is assigned, so no out value is delivered and no lookup by unique id
        /// succeeds here.
        /// </summary>
        public bool TryGetModel(string uniqueId, out IEntityModel model)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The notification hooks throw too, so a container that forwards add or remove notices to
        /// its rack must not forward them here.
        /// </summary>
        public void OnEntityAdded(IEntity entity)
        {
            throw new NotImplementedException();
        }

        public void OnEntityRemoved(IEntity entity)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Status reads and writes both throw, so status save and restore must leave this rack out.
        /// </summary>
        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.Undefined)
        {
            throw new NotImplementedException();
        }

        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Undefined)
        {
            throw new NotImplementedException();
        }

        public void FireEvent(bool active, string eventIdentifier, params object[] values)
        {
            throw new NotImplementedException();
        }

        public bool CanReset()
        {
            throw new NotImplementedException();
        }

        #endregion //Methods
    }
}
