/*
 * Collects extension helpers for components and entities: attaching handlers to changes of one
 * named property, setting or resetting editable and remote state, ranking alarm severities, and
 * building log and identifier strings. The change helpers all go through the two
 * ExecuteOnPropertyChange overloads. These wrap the caller's handler in a filter and attach it to
 * PropertyChanging or PropertyChanged. The synchronize helpers build on them so that a coming
 * change of EditableState or EditableLocking is forwarded as a request. No state is kept here, and
 * these helpers never detach a subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Extensions
{
  public static class Extensions
  {
    /// <summary>
    /// The explicit cast throws InvalidCastException at run time if the component does not also
    /// implement IEditableComponent&lt;T&gt;.
    /// </summary>
    public static void SetEditableStatePausing<T>(this IRemoteableComponent<T> component, T value) { SetEditableStatePausing<T>((IEditableComponent<T>)component, value); }

    /// <summary>
    /// For a component that also implements IPauseable, IsPaused is true only around the assignment
    /// and is set to false afterwards, even if it was true before the call.
    /// </summary>
    public static void SetEditableStatePausing<T>(this IEditableComponent<T> component, T value)
    {
      var pausable = component as IPauseable;
      if (pausable != null) { pausable.IsPaused = true; }
      component.EditableState = value;
      if (pausable != null) { pausable.IsPaused = false; }
    }

    public static void SetEditableStatePausing<T, TV>(this T component, TV value)
      where T : IPauseable, IEditableComponent<TV>
    {
      component.IsPaused = true;
      component.EditableState = value;
      component.IsPaused = false;
    }

    public static void ExecuteOnEditableStateChange<T>(this IEditableComponent<T> component, PropertyChangingEventHandler changing, PropertyChangedEventHandler changed) { ExecuteOnPropertyChange<T>(component, "EditableState", changing, changed); }

    /// <summary>
    /// Subscribes to EditableLocking changing and, when condition is absent or returns true at that
    /// moment, requests locking synchronization with the new value. The args are cast to the
    /// generic changing args of LockingType, so the component must raise that type for this
    /// property.
    /// </summary>
    public static void RequestSynchronizeLockingOnEditableLockingStateChanging<TCode, T>(this ILockableRemoteableComponent<TCode, T> component, Func<bool>? condition = null)
    {
      ExecuteOnPropertyChange<T>(component, "EditableLocking", (s, e) =>
      {
        // The sender is cast rather than captured, so the handler acts on whichever component
        // raised the event; the null-conditional only covers a null sender.
        var component = (ILockableRemoteableComponent<TCode, T>)s;
        if (condition == null || condition.Invoke()) { component?.RequestSynchronizeLocking(((ComponentModel.PropertyChangingEventArgs<LockingType>)(object)e).NewValue); }
      }, null);
    }

    public static void ResetEditableState<T>(this IEditableComponent<T> component)
    {
      component.EditableState = component.StateDetails.Default;
    }
    public static void ResetRemoteState<T>(this IRemoteComponent<T> component)
    {
      component.RemoteState = component.StateDetails.Default;
    }

    /// <summary>
    /// Same pattern as the locking variant, for EditableState. The condition is evaluated on each
    /// change, not at subscription time.
    /// </summary>
    public static void RequestSynchronizeOnEditableStateChanging<T>(this IRemoteableComponent<T> component, Func<bool>? condition = null)
    {
      component.ExecuteOnEditableStateChanging((s, e) =>
      {
        var component = (IRemoteableComponent<T>)s;
        if (condition == null || condition.Invoke()) { component?.RequestSynchronize(((ComponentModel.PropertyChangingEventArgs<T>)(object)e).NewValue); }
      });
    }

    public static void ExecuteOnEditableStateChanged<T>(this IEditableComponent<T> component, PropertyChangedEventHandler action) { ExecuteOnPropertyChange<T>(component, "EditableState", null, action); }
    public static void ExecuteOnEditableStateChanging<T>(this IEditableComponent<T> component, PropertyChangingEventHandler action) { ExecuteOnPropertyChange<T>(component, "EditableState", action, null); }

    public static void ExecuteOnRemoteStateChange<T>(this IRemoteComponent<T> component, PropertyChangingEventHandler changing, PropertyChangedEventHandler changed) { ExecuteOnPropertyChange<T>(component, "RemoteState", changing, changed); }
    public static void ExecuteOnRemoteStateChanged<T>(this IRemoteComponent<T> component, PropertyChangedEventHandler action) { ExecuteOnPropertyChange<T>(component, "RemoteState", null, action); }
    public static void ExecuteOnRemoteStateChanging<T>(this IRemoteComponent<T> component, PropertyChangingEventHandler action) { ExecuteOnPropertyChange<T>(component, "RemoteState", action, null); }

    /// <summary>
    /// Matches the exact, case-sensitive property name. Every call adds new handlers, so
    /// registering twice runs the action twice per change. A null handler leaves that event
    /// unsubscribed.
    /// </summary>
    public static void ExecuteOnPropertyChange<T>(this IComponent<T> component, string propertyName, PropertyChangingEventHandler? changing, PropertyChangedEventHandler? changed)
    {
      if (changing != null) component.PropertyChanging += (s, e) => { if (e.PropertyName == propertyName) changing(s, e); };
      if (changed != null) component.PropertyChanged += (s, e) => { if (e.PropertyName == propertyName) changed(s, e); };
    }

    public static void ExecuteOnPropertyChange<T>(this IComponent<T> component,
      Func<object, PropertyChangingEventArgs, bool> changingCondition, PropertyChangingEventHandler? changing,
      Func<object, PropertyChangedEventArgs, bool> changedCondition, PropertyChangedEventHandler? changed)
    {
      if (changing != null) component.PropertyChanging += (s, e) => { if (changingCondition(s, e)) changing(s, e); };
      if (changed != null) component.PropertyChanged += (s, e) => { if (changedCondition(s, e)) changed(s, e); };
    }

    /// <summary>
    /// Compares the underlying integer values, so the severity with the larger number is the worse
    /// one.
    /// </summary>
    public static AlarmSeverity Worst(this AlarmSeverity currentLevel, AlarmSeverity level) { return (AlarmSeverity)Math.Max((int)currentLevel, (int)level); }

    /// <summary>
    /// Starts from Blank, so an empty sequence yields Blank.
    /// </summary>
    public static AlarmSeverity Worst(this IEnumerable<AlarmSeverity> levels)
    {
      var highestLevel = AlarmSeverity.Blank;
      foreach (var level in levels) { highestLevel = highestLevel.Worst(level); }
      return highestLevel;
    }

    /// <summary>
    /// Copies each item's RemoteState in list order into an array of the same length, and an empty
    /// collection gives an empty array; GetEditableStatesArray does the same with EditableState.
    /// </summary>
    public static T[] GetRemoteStatesArray<T>(this Collections.ObjectModel.SimpleObservableCollection<Components.Base.RemoteableComponent<T>> objects)
    {
      var array = new T[objects.Count];
      for (int i = 0; i < objects.Count; i++)
      {
        array[i] = objects[i].RemoteState;
      }
      return array;
    }

    public static T[] GetEditableStatesArray<T>(this Collections.ObjectModel.SimpleObservableCollection<Components.Base.RemoteableComponent<T>> objects)
    {
      var array = new T[objects.Count];
      for (int i = 0; i < objects.Count; i++)
      {
        array[i] = objects[i].EditableState;
      }
      return array;
    }

    /// <summary>
    /// Multi components are read through BaseEditableState instead of EditableState;
    /// SafeSetEditableState applies the same rule when writing.
    /// </summary>
    public static T SafeGetEditableState<T>(this IEditableComponent<T> comp)
    {
      if (comp is IEditableMultiComponent<T> multiComp)
      {
        return multiComp.BaseEditableState;
      }
      return comp.EditableState;
    }

    public static void SafeSetEditableState<T>(this IEditableComponent<T> comp, T value)
    {
      if (comp is IEditableMultiComponent<T> multiComp)
      {
        multiComp.BaseEditableState = value;
        return;
      }
      comp.EditableState = value;
    }

    /// <summary>
    /// Chooses one of three formats: not remoteable, remoteable but unlinked (marked virtual, with
    /// serial), or linked with communication id and link activity.
    /// </summary>
    public static string GetLogInfos(this IEntity entity)
    {
      string modelId = entity.Model?.UniqueId ?? "Unknown model";
      if (entity is not IRemoteableEntity remoteableEntity) { return $"{entity.Name} ({modelId}) [NOT REMOTEABLE] [{entity.Id}]"; }
      if (!remoteableEntity.IsLinked) { return $"{entity.Name} ({modelId}|{remoteableEntity.Serial}) [VIRTUAL] [{entity.Id}]"; }
      return $"{remoteableEntity.Name} ({modelId}|{remoteableEntity.Serial}) [{remoteableEntity.CommunicationId} (active: {remoteableEntity.IsLinkActive})] [{entity.Id}]";
    }

    /// <summary>
    /// Prepends each container name while walking Parent to the root, adding an entity's Id before
    /// its name. Example: component Temp in entity Zone with Id 5, whose parent Site is no entity,
    /// gives site.5.zone.temp. Null gives an empty string.
    /// </summary>
    public static string GetGlobalUniqueId(this Components.IComponent component)
    {
      if (component == null) { return string.Empty; }
      var globalUniqueIdBuilder = new StringBuilder(component.Name);
      IComponentContainer? containerLoopIndex = component.Container;
      while (containerLoopIndex != null)
      {
        globalUniqueIdBuilder.Insert(0, ".");
        globalUniqueIdBuilder.Insert(0, containerLoopIndex.ContainerName);
        if (containerLoopIndex is IEntity entityIndex)
        {
          globalUniqueIdBuilder.Insert(0, ".");
          globalUniqueIdBuilder.Insert(0, entityIndex.Id);
        }
        containerLoopIndex = containerLoopIndex.Parent;
      }
      return globalUniqueIdBuilder.ToString().ToLower();
    }

    /// <summary>
    /// Falls back to the last lock code when the component is unlocked or the locker has no current
    /// code.
    /// </summary>
    public static string GetValidCode(this ILockableEditableComponent lockableEditableComponent, Components.Base.LockerComponent<string> lockerComponent)
    {
      var code = lockerComponent.GetCode();

      if (lockableEditableComponent.EditableLocking == LockingType.Unlocked || code == null)
      {
        code = lockerComponent.GetLastLockCode();
      }

      return code;
    }
  }
}
