using System;
using System.Collections.Generic;
using System.Reflection;
using DalroVio.BaseImplementations;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Entities
{
    public abstract class ObservableComponent : DisposablePropertyChangedBase, IOperationConsumer
    {
        private readonly Dictionary<Type, OperationHandlerCallback> m_register;
        /// <summary>
        /// Filled outside this class; entries leave only through ClearAwaitableCommand.
        /// </summary>
        public HashSet<Type> WaitingCommandInterfaces { get; private set; }
        protected ObservableComponent()
        {
            m_register = new Dictionary<Type, OperationHandlerCallback>();
            WaitingCommandInterfaces = new HashSet<Type>();
        }
        protected virtual void DisposeComponents() { }
        /// <summary>
        /// Sealed so derived classes hook disposal through DisposeComponents and DisposeReferences;
        /// components are disposed before handlers are unregistered.
        /// </summary>
        protected sealed override void DisposeManagedResources()
        {
            DisposeComponents();
            DisposeReferences();
        }
        protected virtual void DisposeReferences()
        {
            UnregisterAllOperations();
        }

        /// <summary>
        /// This function will generate PropertyChanged observable events for all public settable properties of the object.
        /// </summary>
        public void RefreshProperties()
        {
            // Properties with a non-public setter still have their getter public, but
            // GetSetMethod() without arguments returns null for them, so they raise no event.
            PropertyInfo[] properties = GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);
            foreach (var property in properties)
            {
                if (property.GetSetMethod() != null)
                {
                    OnPropertyChanged(property.Name);
                }
            }
        }

        #region IOperationConsumer Implementation

        /// <summary>
        /// Removes all previously registered operations.
        /// </summary>
        public void UnregisterAllOperations()
        {
            m_register.Clear();
        }

        /// <summary>
        /// Registers an operation handler for a given operation type. If a handler is already registered for the specified type, the existing one is kept.
        /// </summary>
        /// <param name="operationType">The supported operation type.</param>
        /// <param name="callback">The operation handler.</param>
        /// <returns>True if the operation was registered for the first time, otherwise false.</returns>
        public bool Register(Type operationType, OperationHandlerCallback callback)
        {
            Type operationBaseType = typeof(Operation);
            // Only Operation and its subtypes are accepted; a null operationType fails here with a
            // NullReferenceException rather than the ArgumentNullException below.
            if (!(operationBaseType.IsAssignableFrom(operationType)))
            {
                throw new ArgumentException("Specified type is not valid in this context", "operationType");
            }
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            // First registration wins; a second callback for the same type is ignored and false is
            // returned, so Unregister must be called first to replace it.
            if (!m_register.ContainsKey(operationType))
            {
                m_register.Add(operationType, callback);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unregisters the operation handler for a specified operation type. If the type is not registered, no operation is performed.
        /// </summary>
        /// <param name="operationType">The operation type to which the handler is registered.</param>
        /// <returns>True if the specified type has been registered before, otherwise false.</returns>
        public bool Unregister(Type operationType)
        {
            return m_register.Remove(operationType);
        }

        protected void ClearAwaitableCommand(Command command)
        {
            if (command is IAwaitableCommand)
            {
                // Every interface the command's runtime type implements is removed, not only
                // IAwaitableCommand, so one command clears all waiting entries it matches.
                var types = command.GetType().GetInterfaces();
                foreach (var type in types)
                {
                    WaitingCommandInterfaces.Remove(type);
                }
            }
        }

        /// <summary>
        /// Executes a command if the command type was registered for the current object instance. If no appropriate handler is registered, no action is performed and this function returns null.
        /// </summary>
        /// <param name="operation">The operation to be executed.</param>
        /// <returns>The return value of the handler. Returns null, if no operation is registered for the specified type.</returns>
        public virtual bool? Execute(Operation operation)
        {
            // Pending awaitable-command interfaces are cleared before the handler lookup, so they
            // are dropped even when no handler is registered and null is returned.
            ClearAwaitableCommand(operation.Command);
            OperationHandlerCallback handler;
            // Lookup uses the exact runtime type of the operation; a handler registered for a base
            // operation type does not match a derived one.
            if (!m_register.TryGetValue(operation.GetType(), out handler))
            {
                return null;
            }

            return handler(operation);
        }
        #endregion




    }
}
