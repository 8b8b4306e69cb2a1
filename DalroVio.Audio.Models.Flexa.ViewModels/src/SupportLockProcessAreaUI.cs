/*
 * Exposes a lock process area's locking state for binding and keeps a local TempLocking copy of
 * its EditableLocking value. The constructor seeds the copy and subscribes to the locking state's
 * PropertyChanged. Later EditableLocking changes refresh the copy and are re-raised from this
 * object, and disposal unsubscribes.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using System.ComponentModel;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
  public class SupportLockProcessAreaUI : DisposablePropertyChangedBase
  {
    private readonly ISupportLockProcessArea m_lockProcessArea;

    private LockingType m_tempLocking;
    public LockingType TempLocking
    {
      get
      {
        return m_tempLocking;
      }
      set
      {
        // Equal values return early, so no TempLocking notification is raised.
        if (m_tempLocking == value)
        {
          return;
        }
        m_tempLocking = value;

        OnPropertyChanged(nameof(TempLocking));
      }
    }

    public LockableRemoteableComponent.FireableLockingComponent<string> LockingState
    {
      get => m_lockProcessArea.LockingState;
    }

    public LockerComponent<string> LockingComponent
    {
      get => m_lockProcessArea.LockingComponent;
    }

    public SupportLockProcessAreaUI(ISupportLockProcessArea iSupportLockProcessArea)
    {
      // The setter never reads m_lockProcessArea, so seeding before the field is assigned works.
      TempLocking = iSupportLockProcessArea.LockingState.EditableLocking;
      m_lockProcessArea = iSupportLockProcessArea;
      iSupportLockProcessArea.LockingState.PropertyChanged += LockingState_PropertyChanged;
    }

    private void LockingState_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // nameof yields only the last identifier, "EditableLocking".
      if (e.PropertyName == nameof(m_lockProcessArea.LockingState.EditableLocking))
      {
        // The sender must be a LockableRemoteableComponent<string, bool>, or this cast throws
        // InvalidCastException.
        TempLocking = ((LockableRemoteableComponent<string, bool>)sender).EditableLocking;
        // This re-raises "EditableLocking" from this object as well as TempLocking.
        OnPropertyChanged(e.PropertyName);
      }
    }


    protected override void DisposeManagedResources()
    {
      // Unsubscribing stops the locking state from holding this instance through the handler.
      m_lockProcessArea.LockingState.PropertyChanged -= LockingState_PropertyChanged;
      base.DisposeManagedResources();
    }
  }
}
