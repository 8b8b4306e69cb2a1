using System;
using System.ComponentModel;
using System.Text;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Entities
{
    public static class Extensions
    {
        /// <summary>
        /// Builds a lowercase dotted path from the outermost container down to the component name,
        /// with each entity's Id placed before its container name. Example: component "Gain" in
        /// container "Input" of entity 7 gives "7.input.gain". A null component gives an empty
        /// string.
        /// </summary>
        public static string GetGlobalUniqueId(this Components.IComponent component)
        {
            if (component != null)
            {
                StringBuilder sb = new StringBuilder(component.Name);
                IComponentContainer container = component.Container;
                while (container != null)
                {
                    // Each insert goes at the front, so the dot is added before the name and ends
                    // up after it, and parents end up to the left of children.
                    sb.Insert(0, ".");
                    sb.Insert(0, container.ContainerName);
                    if (container is IEntity entity)
                    {
                        sb.Insert(0, ".");
                        sb.Insert(0, entity.Id);
                    }
                    // The walk stops only at a null Parent, so a container chain that loops back
                    // on itself never ends.
                    container = container.Parent;
                }
                return sb.ToString().ToLower();
            }
            return string.Empty;
        }

        public static void RequestSynchronizeOnEditableStateChanging<T>(this IRemoteableComponent<T> component, Func<bool> condition = null)
        {
            // The NewValue cast expects the changing event for EditableState to carry the generic
            // args; plain PropertyChangingEventArgs would throw InvalidCastException.
            component.ExecuteOnEditableStateChanging((object s, PropertyChangingEventArgs e) =>
            {
                var c = ((IRemoteableComponent<T>)s);
                // The condition is checked on each change, not at subscription, so it can read
                // current state.
                if (condition == null || condition())
                {
                    c.RequestSynchronize(((ComponentModel.PropertyChangingEventArgs<T>)e).NewValue);
                }
            });
        }

        public static void RequestSynchronizeLockingOnEditableLockingStateChanging<TCode, T>(this ILockableRemoteableComponent<TCode, T> component, Func<bool> condition = null)
        {
            ((IComponent<T>)component).ExecuteOnPropertyChange(nameof(component.EditableLocking), (object s, PropertyChangingEventArgs e) =>
            {
                var c = ((ILockableRemoteableComponent<TCode, T>)s);
                if (condition == null || condition())
                {
                    // NewValue here is a LockingType, so the event raised for EditableLocking must
                    // carry PropertyChangingEventArgs<LockingType>.
                    c.RequestSynchronizeLocking(((ComponentModel.PropertyChangingEventArgs<LockingType>)e).NewValue);
                }
            }, null);
        }

        public static void ExecuteOnEditableStateChanging<T>(this IEditableComponent<T> component, PropertyChangingEventHandler action)
        {
            component.ExecuteOnPropertyChange(nameof(component.EditableState), action, null);
        }

        public static void ExecuteOnEditableStateChanged<T>(this IEditableComponent<T> component, PropertyChangedEventHandler action)
        {
            component.ExecuteOnPropertyChange(nameof(component.EditableState), null, action);
        }

        public static void ExecuteOnEditableStateChange<T>(this IEditableComponent<T> component, PropertyChangingEventHandler changing, PropertyChangedEventHandler changed)
        {
            component.ExecuteOnPropertyChange(nameof(component.EditableState), changing, changed);
        }

        public static void ExecuteOnRemoteStateChanging<T>(this IRemoteComponent<T> component, PropertyChangingEventHandler action)
        {
            component.ExecuteOnPropertyChange(nameof(component.RemoteState), action, null);
        }

        public static void ExecuteOnRemoteStateChanged<T>(this IRemoteComponent<T> component, PropertyChangedEventHandler action)
        {
            component.ExecuteOnPropertyChange(nameof(component.RemoteState), null, action);
        }

        public static void ExecuteOnRemoteStateChange<T>(this IRemoteComponent<T> component, PropertyChangingEventHandler changing, PropertyChangedEventHandler changed)
        {
            component.ExecuteOnPropertyChange(nameof(component.RemoteState), changing, changed);
        }

        /// <summary>
        /// Filters events by exact, case-sensitive property name. Passing null for either handler
        /// skips that event.
        /// </summary>
        public static void ExecuteOnPropertyChange<T>(this IComponent<T> component, string propertyName, PropertyChangingEventHandler changing, PropertyChangedEventHandler changed)
        {
            component.ExecuteOnPropertyChange<T>(
                (s, e) => e.PropertyName.Equals(propertyName),
                changing,
                (s, e) => e.PropertyName.Equals(propertyName),
                changed);
        }

        public static void ExecuteOnPropertyChange<T>(this IComponent<T> component,
            Func<object, PropertyChangingEventArgs, bool> changingCondition,
            PropertyChangingEventHandler changing,
            Func<object, PropertyChangedEventArgs, bool> changedCondition,
            PropertyChangedEventHandler changed)
        {
            // Each call adds new anonymous handlers that cannot be unsubscribed, so repeated calls
            // make the action run more than once per change.
            if (changing != null)
            {
                component.PropertyChanging += new PropertyChangingEventHandler((s, e) => { if (changingCondition(s, e)) { changing(s, e); } });
            }
            if (changed != null)
            {
                component.PropertyChanged += new PropertyChangedEventHandler((s, e) => { if (changedCondition(s, e)) { changed(s, e); } });
            }
        }

        public static void ResetRemoteState<T>(this IRemoteComponent<T> component)
        {
            // Sets the remote state to the default from the component's state details.
            component.RemoteState = component.StateDetails.Default;
        }

        public static void ResetEditableState<T>(this IEditableComponent<T> component)
        {
            component.EditableState = component.StateDetails.Default;
        }

        /// <summary>
        /// Copies states in collection order, so index i matches objects[i]. An empty collection
        /// gives an empty array.
        /// </summary>
        public static T[] GetEditableStatesArray<T>(this SimpleObservableCollection<RemoteableComponent<T>> objects)
        {
            T[] output = new T[objects.Count];

            for (int i = 0; i < objects.Count; i++)
            {
                output[i] = objects[i].EditableState;
            }
            return output;
        }

        public static T[] GetRemoteStatesArray<T>(this SimpleObservableCollection<RemoteableComponent<T>> objects)
        {
            T[] output = new T[objects.Count];

            for (int i = 0; i < objects.Count; i++)
            {
                output[i] = objects[i].RemoteState;
            }
            return output;
        }

        /// <summary>
        /// Set editable state safely in case of multi editable component.
        /// So if the component is multi editable, set value as base one, otherwise
        /// editable state property
        /// </summary>
        public static void SafeSetEditableState<T>(this IEditableComponent<T> comp, T value)
        {
            if (comp is IEditableMultiComponent<T> comp2)
            {
                comp2.BaseEditableState = value;
            }
            else
            {
                comp.EditableState = value;
            }
        }

        /// <summary>
        /// Get editable state safely in case of multi editable component.
        /// So if the component is multi editable, get value is base one, otherwise
        /// editable state property
        /// </summary>
        public static T SafeGetEditableState<T>(this IEditableComponent<T> comp)
        {
            if (comp is IEditableMultiComponent<T> comp2)
            {
                return comp2.BaseEditableState;
            }
            return comp.EditableState;
        }

        public static void SetEditableStatePausing<T>(this IRemoteableComponent<T> component, T value)
        {
            SetEditableStatePausing<T>((IEditableComponent<T>)component, value);
        }

        /// <summary>
        /// Pauses the component around the write when it implements IPauseable, otherwise just sets
        /// the state.
        /// </summary>
        public static void SetEditableStatePausing<T>(this IEditableComponent<T> component, T value)
        {
            IPauseable comp = component as IPauseable;

            if (comp != null)
            {
                // If the setter throws, IsPaused stays true because there is no finally block.
                comp.IsPaused = true;
            }
            component.EditableState = value;
            if (comp != null)
            {
                comp.IsPaused = false;
            }
        }

        /// <summary>
        /// IsPaused is left true if the EditableState setter throws.
        /// </summary>
        public static void SetEditableStatePausing<T, TV>(this T component, TV value) where T : IPauseable, IEditableComponent<TV>
        {
            component.IsPaused = true;
            component.EditableState = value;
            component.IsPaused = false;
        }

        /// <summary>
        /// Uses the last lock code when the component is already Locked or the locker has no
        /// current code. Otherwise the current code is returned.
        /// </summary>
        public static string GetValidCode(this ILockableEditableComponent lockableEditableComponent, LockerComponent<string> lockerComponent)
        {
            string code = lockerComponent.GetCode();

            if (lockableEditableComponent.EditableLocking == LockingType.Locked || code == null)
            {
                code = lockerComponent.GetLastLockCode();
            }
            return code;
        }
    }
}
