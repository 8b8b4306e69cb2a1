/*
 * Holds two registers for a remotable entity model: periodic commands keyed by their CommandId,
 * and invoke predicates keyed by command type. The constructor creates both collections and then
 * calls Initialize, which runs the abstract InitializePeriodicInvokes, so a subclass fills the
 * periodic register while the base is still being constructed. Periodic entries are added and
 * removed while holding the register's write token; the predicate dictionary has no locking of its
 * own. Both add methods refuse a duplicate key and return false rather than replacing the existing
 * entry.
 */
using System;
using System.Collections.Generic;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;

namespace DalroVio.Entities
{
    public abstract class BaseRemoteableEntityModel :
        BaseEntityModel.ComponentAware,
        IRemoteableEntityModel, IRackableEntityModel,
        IProvidePeriodicCommands
    {

        /// <summary>
        /// One entry per Command.CommandId, so two commands that share an id cannot both be
        /// registered.
        /// </summary>
        private readonly ThreadSafeDictionary<string, PeriodicInvokeCommandData> m_autoInvokeRegister;
        /// <summary>
        /// Lookups are by exact command type; there is no fallback to a base type's predicate.
        /// </summary>
        private readonly Dictionary<Type, Func<Command, ICommandProducer, Boolean>> m_invokePredicates;

        public abstract int IdentificationTimeOut { get; }
        public abstract Command IdentificationCommand { get; }
        public ThreadSafeDictionary<String, PeriodicInvokeCommandData> AutoInvokeRegister => m_autoInvokeRegister;
        public virtual bool IsRackable => true;

        public ReadOnlyDictionary<Type, Func<Command, ICommandProducer, bool>> InvokePredicates
            => m_invokePredicates.AsReadOnly();

        protected BaseRemoteableEntityModel()
        {
            m_autoInvokeRegister = new ThreadSafeDictionary<string, PeriodicInvokeCommandData>();
            m_invokePredicates = new Dictionary<Type, Func<Command, ICommandProducer, bool>>();
            // Derived field initializers have already run at this point, but derived constructor
            // bodies have not, so an InitializePeriodicInvokes override cannot rely on values
            // those bodies set.
            Initialize();
        }


        public void Initialize()
        {
            InitializePeriodicInvokes();
        }

        protected abstract void InitializePeriodicInvokes();

        public bool AddPeriodicInvoke(PeriodicInvokeCommandData data)
        {
            // The duplicate check and the insertion run under one write token, so another writer
            // cannot add the same id between them.
            using var w = m_autoInvokeRegister.Lock.CreateWriteToken();
            w.Acquire();
            // With the default CommandId, two instances of the same Command subclass share the
            // type name, so the second one is rejected here.
            if (m_autoInvokeRegister.ContainsKey(data.Command.CommandId))
            {
                return false;
            }

            m_autoInvokeRegister.Add(data.Command.CommandId, data);
            return true;
        }

        public bool RemovePeriodicInvoke(PeriodicInvokeCommandData data)
        {
            // A null argument returns false instead of reaching data.Command.
            if (data == null)
            {
                return false;
            }

            using var w = m_autoInvokeRegister.Lock.CreateWriteToken();
            w.Acquire();
            // Removal goes by command id, so any data whose command has the same id removes the
            // registered entry, even if it is a different object.
            return m_autoInvokeRegister.Remove(data.Command.CommandId);
        }

        public System.Boolean AddInvokePredicate(Type commandType, Func<Command, ICommandProducer, Boolean> predicate)
        {
            // A null type also fails this test, because IsAssignableFrom(null) returns false, so
            // it produces the ArgumentException.
            if (!typeof(Command).IsAssignableFrom(commandType))
            {
                throw new ArgumentException("Specified type is not valid in this context", nameof(commandType));
            }

            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            // An existing predicate for the type is kept as it is, and false tells the caller that
            // nothing was added.
            if (!m_invokePredicates.ContainsKey(commandType))
            {
                m_invokePredicates.Add(commandType, predicate);
                return true;
            }

            return false;
        }


        public Boolean RemoveInvokePredicate(Type commandType)
        {
            if (!typeof(Command).IsAssignableFrom(commandType))
            {
                throw new ArgumentException("Specified type is not valid in this context", nameof(commandType));
            }

            return m_invokePredicates.Remove(commandType);
        }

        public Func<Command, ICommandProducer, Boolean> GetInvokePredicate(Type commandType)
        {
            // Returns null when no predicate is registered for exactly this type; a null
            // commandType makes TryGetValue throw ArgumentNullException.
            if (!m_invokePredicates.TryGetValue(commandType, out var predicate))
            {
                return null;
            }

            return predicate;
        }
    }
}
