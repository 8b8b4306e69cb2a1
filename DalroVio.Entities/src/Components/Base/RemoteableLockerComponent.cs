/*
 * A remoteable component whose editable state doubles as a lock code: any non-default state means
 * locked with that value as the code, and the default state means unlocked. For example, from
 * Default, Lock(5) sets the state to 5 and IsLocked to true; Unlock(3) fails, while Unlock(5)
 * restores Default and clears IsLocked. The ILocker members cast their object codes to T before
 * delegating.
 */
using System;
using System.Collections.Generic;
using DalroVio.Entities.Components.Generic;
using DalroVio.Protection;
using DalroVio.Protection.Generic;

namespace DalroVio.Entities.Components.Base {
  public class RemoteableLockerComponent<T>: RemoteableComponent.WithCommand<T>, ILockerComponent<T>, ILocker<T> {
    public bool IsLocked { get; private set; }

    public RemoteableLockerComponent(IComponentContainer container, IStateDetails<T> stateDetails, InvokeCommandCallback<T> invokeComand) : base(container, stateDetails, invokeComand) {
      IsLocked = false;
    }

    public RemoteableLockerComponent(IComponentContainer container, IStateDetails<T> stateDetails, InvokeCommandCallback<T> invokeComand, Func<bool>? conditionForSynchronizeOnEditableStateChanging, string? name) : base(container, stateDetails, invokeComand, conditionForSynchronizeOnEditableStateChanging, name) {
      IsLocked = false;
    }

    bool ILocker.CanUnlock(object code) => CanUnlock((T) code);

    bool ILocker.Unlock(object code) => Unlock((T) code);

    bool ILocker.Lock(object code) => Lock((T) code);

    bool ILocker.ReLock(object oldCode, object newCode) => ReLock((T) oldCode, (T) newCode);

    public bool CanUnlock(T code) => IsCodeValid(code);

    public bool Unlock(T code) => Unlock(code, true);

    public bool Lock(T code) => Lock(code, true);

    public bool ReLock(T oldCode, T newCode) => ReLock(oldCode, newCode, true);

    /// <summary>
    /// Marks the modification manager first, then maps the value: a non-default value locks or
    /// re-locks, and the default value unlocks.
    /// </summary>
    protected override bool SetEditableState(T value, bool fireEvent) {
      if (m_modificationManager != null)
        m_modificationManager.SetIsModified(true, this);

      if (!EqualityComparer<T>.Default.Equals(StateDetails.Default, value)) {
        if (!IsLocked)
          return Lock(value, fireEvent);
        else
          return ReLock(EditableState, value);
      } else
        return Unlock(EditableState, fireEvent);
    }

    /// <summary>
    /// Already unlocked counts as success; a locked component needs the matching code before its
    /// state returns to Default.
    /// </summary>
    bool Unlock(T code, bool fireEvent) {
      if (IsLocked) {
        if (IsCodeValid(code)) {
          base.SetEditableState(StateDetails.Default, fireEvent);

          IsLocked = false;
          OnPropertyChanged(nameof(IsLocked), true, false);

          return true;
        } else
          return false;
      } else
        return true;
    }

    bool Lock(T code, bool fireEvent) {
      if (!IsLocked) {
        DoLock(code, fireEvent);

        return true;
      } else
        return false;
    }

    /// <summary>
    /// Only the old code is checked, not IsLocked, so an unlocked component whose state matches
    /// oldCode also becomes locked.
    /// </summary>
    bool ReLock(T oldCode, T code, bool fireEvent) {
      if (CanUnlock(oldCode)) {
        DoLock(code, fireEvent);

        return true;
      } else
        return false;
    }

    /// <summary>
    /// The state is written before IsLocked changes, so anything reacting to that write still sees
    /// the old IsLocked.
    /// </summary>
    void DoLock(T code, bool fireEvent) {
      base.SetEditableState(code, fireEvent);

      IsLocked = true;
      OnPropertyChanged(nameof(IsLocked), false, true);
    }

    /// <summary>
    /// Overridable; by default a code is valid only when it equals the current editable state.
    /// </summary>
    protected virtual bool IsCodeValid(T code) => EqualityComparer<T>.Default.Equals(EditableState, code);
  }

}
