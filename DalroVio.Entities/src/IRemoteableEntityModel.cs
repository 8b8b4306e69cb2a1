/*
 * Describes an entity model with a unique id that keeps invoke predicates per command type. Each
 * predicate takes a command and its producer and returns a bool. The predicates are read through a
 * read-only dictionary view or a per-type getter and changed with add and remove calls. The model
 * also exposes an identification command with its integer timeout.
 */
using System;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.Entities
{
    public interface IRemoteableEntityModel : IEntityModel, IProvideUniqueId
    {
        ReadOnlyDictionary<Type, Func<Command, ICommandProducer, bool>> InvokePredicates { get; }

        int IdentificationTimeOut { get; }
        Command IdentificationCommand { get; }

        bool AddInvokePredicate(Type commandType, Func<Command, ICommandProducer, bool> predicate);
        bool RemoveInvokePredicate(Type commandType);

        Func<Command, ICommandProducer, bool> GetInvokePredicate(Type commandType);
    }
}
