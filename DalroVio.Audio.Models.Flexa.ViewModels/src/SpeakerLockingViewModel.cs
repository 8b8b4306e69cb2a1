/*
 * Drives a speaker's locking page: it collects every lockable processing area (the preout EQ plus
 * each way's EQ, limiters and, depending on the root model, damping, true power, current and
 * dynamic EQ) into one flat list, and tracks a pending TempLocking for each area alongside its
 * committed EditableLocking. SetWaysDetails rebuilds the way and area lists when the model is
 * assigned or its ways change. It also rewires the change handlers and recomputes the lock summary
 * and column flags. Changes run both ways: a non-null LockAllStatus is pushed to every area, and
 * any area's TempLocking change recomputes LockAllStatus. CheckPassword is a two-step flow while
 * something is locked: one entry checks the password and clears IsSomeoneLocked, and a later entry
 * unlocks with that stored password and applies the pending locks with the new one.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels;

using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Exceptions;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ISupportDampingControl = DalroVio.Audio.Models.Flexa.Interfaces.ISupportDampingControl;

[Export]
public class SpeakerLockingViewModel : GenericProcessingBlockViewModel<Speaker>
{
    /// <summary>
    /// Wraps the preout EQ block and, after SetWaysDetails, is the first entry of m_lockAreas.
    /// </summary>
    public SupportLockProcessAreaUI LockablePreoutEQ { get; private set; }
    private bool m_isSomeoneLocked;
    private LockingType? m_lockAllStatus;
    private string m_password;
    private bool m_showCurrentLimiterColumn;
    private bool m_showDampingColumn;
    private bool m_showDynamicEqColumn;
    private bool m_showTruePowerLimiterColumn;
    private bool m_supportsSpeakerEq;
    /// <summary>
    /// Password remembered from the entry that found something locked; setLockData unlocks each
    /// area with it before relocking, and it is set to empty when a check fails.
    /// </summary>
    private string m_unlockPwd;
    /// <summary>
    /// Flat list that the lock-all push, the summary and the password steps all work over;
    /// bridge-slave ways contribute nothing to it.
    /// </summary>
    private ThreadSafeList<SupportLockProcessAreaUI> m_lockAreas;
    private ThreadSafeList<WayLockingsViewModel> m_ways;

    public SpeakerLockingViewModel()
    {
        this.m_ways = new ThreadSafeList<WayLockingsViewModel>();
        this.m_lockAreas = new ThreadSafeList<SupportLockProcessAreaUI>();
    }

    public IReadOnlyList<WayLockingsViewModel> Ways
    {
        // Wraps the live list rather than copying it, so later Clear and Add calls in
        // SetWaysDetails show through; a new wrapper is made on each read.
        get { return new System.Collections.ObjectModel.ReadOnlyCollection<WayLockingsViewModel>(this.m_ways); }
    }

    public string Password
    {
        get
        {
            return this.m_password;
        }
        set
        {
            if (this.m_password == value)
                return;

            this.m_password = value;
            OnPropertyChanged("Password");
        }
    }

    public LockingType? LockAllStatus
    {
        get { return this.m_lockAllStatus; }
        set
        {
            if (this.m_lockAllStatus == value)
                return;

            this.m_lockAllStatus = value;
            OnPropertyChanged("LockAllStatus");
        }
    }

    /// <summary>
    /// True while any area has a TempLocking other than Unlock, or after a failed password check;
    /// CheckPassword uses it to choose between checking and applying.
    /// </summary>
    public bool IsSomeoneLocked
    {
        private set
        {
            if (this.m_isSomeoneLocked == value) return;
            this.m_isSomeoneLocked = value;
            OnPropertyChanged("IsSomeoneLocked");
        }
        get
        {
            return this.m_isSomeoneLocked;
        }
    }

    public bool ShowCurrentLimiterColumn
    {
        get => this.m_showCurrentLimiterColumn;
        private set
        {
            if (this.m_showCurrentLimiterColumn == value) return;
            this.m_showCurrentLimiterColumn = value;
            this.OnPropertyChanged(nameof(ShowCurrentLimiterColumn));
        }
    }

    public bool ShowTruePowerLimiterColumn
    {
        get => this.m_showTruePowerLimiterColumn;
        private set
        {
            if (this.m_showTruePowerLimiterColumn == value) return;
            this.m_showTruePowerLimiterColumn = value;
            this.OnPropertyChanged(nameof(ShowTruePowerLimiterColumn));
        }
    }

    public bool ShowDampingColumn
    {
        get => this.m_showDampingColumn;
        private set
        {
            if (this.m_showDampingColumn == value) return;
            this.m_showDampingColumn = value;
            this.OnPropertyChanged(nameof(ShowDampingColumn));
        }
    }

    public bool SupportsSpeakerEq
    {
        get => this.m_supportsSpeakerEq;
        private set
        {
            if (this.m_supportsSpeakerEq == value) return;
            this.m_supportsSpeakerEq = value;
            this.OnPropertyChanged(nameof(SupportsSpeakerEq));
        }
    }

    public bool ShowDynamicEqColumn
    {
        get => this.m_showDynamicEqColumn;
        private set
        {
            if (this.m_showDynamicEqColumn == value) return;
            this.m_showDynamicEqColumn = value;
            this.OnPropertyChanged(nameof(ShowDynamicEqColumn));
        }
    }


    /// <summary>
    /// Re-queried on each read; null when the preout chain holds no PreoutEQ block.
    /// </summary>
    public PreoutEQ PreoutEQ 
    {
        get
        {
        return (PreoutEQ)base.Model.PreoutProcessing.Blocks.FirstOrDefault(x => x is PreoutEQ);
        }
    }

    /// <summary>
    /// Attached to this object's own PropertyChanged in SetWaysDetails, so it runs whenever
    /// LockAllStatus is set.
    /// </summary>
    public void OnAllStatusChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(LockAllStatus)) return;
        // Null means the areas are mixed, so there is no single value to push.
        if (!LockAllStatus.HasValue) return;
        // Copied because each TempLocking assignment calls back into UpdateLockAllStatus, which
        // can set LockAllStatus to null part-way through the loop; the local keeps the value being
        // pushed.
        var lockingStatus = LockAllStatus;
        foreach (var lockArea in this.m_lockAreas)
            lockArea.TempLocking = lockingStatus.Value;
    }

    protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        base.OnModelPropertyChanged(sender, e);

        switch (e.PropertyName)
        {
            case nameof(Speaker.Ways):
                SetWaysDetails();
                break;

            // A status change drops pending edits: TempLocking is reset to the committed state
            // before the locked flag is recomputed.
            case "SpeakerStatus":
                resetWayLocking();
                IsSomeoneLocked = getLockingStatus();
                break;
        }
    }

    /// <summary>
    /// Keeps the four column flags in step with each way's support flags after the initial build.
    /// </summary>
    private void wayLockingsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(WayLockingsViewModel.SupportsCurrentLimiter):
                UpdateShowCurrentLimiterColumn();
                break;

            case nameof(WayLockingsViewModel.SupportsTruePowerLimiter):
                UpdateShowTruePowerLimiterColumn();
                break;

            case nameof(WayLockingsViewModel.SupportsDynamicEq):
                UpdateShowDynamicEqColumn();
                break;

            case nameof(WayLockingsViewModel.SupportsDamping):
                UpdateShowDampingColumn();
                break;
        }
    }

    private void onLockingStatePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Pending edits only refresh the summary; committed EditableLocking changes refresh
        // IsSomeoneLocked.
        if (e.PropertyName.Equals(nameof(SupportLockProcessAreaUI.TempLocking)))
        {
            UpdateLockAllStatus();
            return;
        }

        if (e.PropertyName == "EditableLocking")
        {
            IsSomeoneLocked = getLockingStatus();
        }
    }

    private void attachLockingEvents()
    {
        foreach (var way in this.m_lockAreas)
        {
            // Removing before adding leaves exactly one subscription per object however often this
            // runs.
            way.PropertyChanged -= onLockingStatePropertyChanged;
            way.PropertyChanged += onLockingStatePropertyChanged;
        }

        foreach (var waylocking in this.m_ways)
        {
            DisposablePropertyChangedBase waylocking1 = waylocking;
            waylocking1.PropertyChanged -= wayLockingsViewModel_PropertyChanged;
            waylocking1.PropertyChanged += wayLockingsViewModel_PropertyChanged;
        }
    }

    /// <summary>
    /// Null entries are skipped, and an empty list yields true. Example: temps {Locked, Unlock}
    /// give false for both Locked and Unlock, so the summary becomes null.
    /// </summary>
    private bool checksIfAllHaveSameLockStatus(LockingType lockStatus)
    {
        foreach (var way in this.m_lockAreas)
        {
            if (way == null) continue;
            if (way.TempLocking != lockStatus)
                return false;
        }

        return true;
    }

    private void detachLockingEvents()
    {
        foreach (var way in this.m_lockAreas)
            way.PropertyChanged -= onLockingStatePropertyChanged;

        foreach (var wayLocking in this.m_ways)
            wayLocking.PropertyChanged -= wayLockingsViewModel_PropertyChanged;
    }

    /// <summary>
    /// Returns true at the first area whose pending state is not Unlock.
    /// </summary>
    private bool getLockingStatus()
    {
        foreach (var way in this.m_lockAreas)
        {
            if (way == null) continue;
            if (way.TempLocking != LockingType.Unlock)
                return true;
        }

        return false;
    }

    private void resetWayLocking()
    {
        // Discards pending edits by copying each committed state back into TempLocking.
        foreach (var way in this.m_lockAreas)
            way.TempLocking = way.LockingState.EditableLocking;

        UpdateLockAllStatus();
    }

    /// <summary>
    /// Applies the pending TempLocking values of the given areas and returns the value that becomes
    /// IsSomeoneLocked. With lockValues true, each area is first unlocked with the stored unlock
    /// password. Only if that succeeds is it relocked with Password when its TempLocking is not
    /// Unlock, and its TempLocking committed to EditableLocking. With lockValues false, nothing is
    /// unlocked here; the password is only checked against every area marked for locking or
    /// currently locked.
    /// </summary>
    private bool setLockData(bool lockValues, IEnumerable<SupportLockProcessAreaUI> lockingComponents)
    {
        var somethingIsChanged = false;
        foreach (var processAreaUi in lockingComponents)
        {
            if (lockValues)
            {
                // An area that fails to unlock keeps its lock and its EditableLocking, but still
                // gets RequestFireLocking below.
                if (processAreaUi.LockingComponent.Unlock(this.m_unlockPwd))
                {
                    if (processAreaUi.TempLocking != LockingType.Unlock)
                    {
                        processAreaUi.LockingComponent.Lock(Password);
                        // Any newly applied lock makes the method return true, so IsSomeoneLocked
                        // becomes true.
                        somethingIsChanged = true;
                    }

                    processAreaUi.LockingState.EditableLocking = processAreaUi.TempLocking;
                }
            }
            else
            {
                // An area counts if it is marked for locking or is committed as locked. Example:
                // TempLocking Unlock with EditableLocking Locked still needs a valid Password.
                if ((processAreaUi.TempLocking != LockingType.Unlock ||
                     processAreaUi.LockingState.EditableLocking != LockingType.Unlock) &&
                    !processAreaUi.LockingComponent.IsCodeValid(Password))
                {
                    // The first invalid area stops the loop, so neither it nor any later area gets
                    // RequestFireLocking. Returning true keeps IsSomeoneLocked set, so the next
                    // entry is checked again.
                    this.m_unlockPwd = "";
                    somethingIsChanged = true;
                    break;
                }
            }

            processAreaUi.LockingState.RequestFireLocking();
        }

        // In check mode, a password valid for every relevant area returns false. That clears
        // IsSomeoneLocked, so the next CheckPassword call applies with lockValues true.
        return somethingIsChanged;
    }

    protected override void DisposeComponents()
    {
        // Handlers are detached before the ways and the preout wrapper are disposed.
        this.PropertyChanged -= OnAllStatusChanged;
        detachLockingEvents();
        this.LockablePreoutEQ.Dispose();
        foreach (var way in this.m_ways)
            way.Dispose();
        base.DisposeComponents();
    }

    protected override void OnModelAssigned()
    {
        base.OnModelAssigned();
        // Must exist before SetWaysDetails adds it to the area list; it wraps whatever PreoutEQ
        // returns.
        this.LockablePreoutEQ = new SupportLockProcessAreaUI(this.PreoutEQ);

        SetWaysDetails();

        var rootEntity = RootEntity;

        if (rootEntity != null)
        {
            // Left unchanged when there is no root entity.
            this.SupportsSpeakerEq = rootEntity.Model is ISupportSpeakerEq;
        }
    }

    public void CheckPassword(PasswordBox passwordBox)
    {
        // The box is cleared right after reading, so the typed text lives only in Password.
        Password = passwordBox.Password;
        passwordBox.Password = string.Empty;
        // An empty password is rejected with an error box only while something is locked; with
        // nothing locked it goes on to the apply branch.
        if (string.IsNullOrEmpty(Password))
            if (IsSomeoneLocked || getLockingStatus())
            {
                var box = IoC.Get<ShowMessageBox>();
                var messageText = LocalizationManager.GetResource<string>(TextKeysFlexa.LockingInvalidPasswordMessage);
                var messageTitle = LocalizationManager.GetResource<string>(TextKeysFlexa.LockingInvalidPasswordTitle);
                box(messageText, messageTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.Yes);
                return;
            }

        bool lockValues;
        // Example: with an area locked, the first entry takes the check branch and stores the
        // password as m_unlockPwd; if it is valid everywhere, IsSomeoneLocked turns false and the
        // next entry applies the pending states.
        if (IsSomeoneLocked)
        {
            lockValues = false;
            this.m_unlockPwd = Password;
        }
        else
        {
            lockValues = true;
        }

        IsSomeoneLocked = setLockData(lockValues, this.m_lockAreas);
    }

    public void SetWaysDetails()
    {
        // Detaching before clearing keeps handlers from being left on objects that are about to be
        // dropped from the lists.
        detachLockingEvents();
        this.m_ways.Clear();
        var model = base.Model;
        this.m_lockAreas.Clear();
        this.m_lockAreas.Add(LockablePreoutEQ);
        if (model != null)
        {
            foreach (var prevWay in model.Ways)
            {
                WayLockingsViewModel waylocking = ViewModelManager.GetViewModel<WayLockingsViewModel>(prevWay);
                if (waylocking != null)
                {
                    this.m_ways.Add(waylocking);

                    // Bridge-slave ways stay in Ways for display but add no lock areas.
                    if (!prevWay.IsBridgeSlave)
                    {
                        // EQ, voltage, peak and clip locks are added for every non-slave way;
                        // damping, true power, current and dynamic EQ locks are added only when
                        // the root model implements the matching interface.
                        this.m_lockAreas.Add(waylocking.EqualizerLock);

                        if (RootEntity.Model is ISupportDampingControl)
                            this.m_lockAreas.Add(waylocking.DampingControlLock);

                        this.m_lockAreas.Add(waylocking.VoltageLimiterLock);
                        this.m_lockAreas.Add(waylocking.PeakLimiterLock);
                        this.m_lockAreas.Add(waylocking.ClipLimiterLock);

                        if (RootEntity.Model is ISupportTruePowerLimiter)
                            this.m_lockAreas.Add(waylocking.PowerLimiterLock);

                        if (RootEntity.Model is ISupportCurrentLimiter)
                            this.m_lockAreas.Add(waylocking.CurrentLimiterLock);

                        if (RootEntity.Model is ISupportDynamicEq)
                            this.m_lockAreas.Add(waylocking.DynamicEqLock);
                    }
                }
            }

            // Only runs with a model, so pending states start equal to the committed ones.
            resetWayLocking();
        }

        attachLockingEvents();

        IsSomeoneLocked = getLockingStatus();
        OnPropertyChanged(nameof(Ways));
        // Remove then add, so rebuilding never doubles the self-subscription.
        this.PropertyChanged -= OnAllStatusChanged;
        this.PropertyChanged += OnAllStatusChanged;
        // Column flags are recomputed here because way handlers only catch later changes.
        this.UpdateShowTruePowerLimiterColumn();
        this.UpdateShowCurrentLimiterColumn();
        this.UpdateShowDampingColumn();
        this.UpdateShowDynamicEqColumn();
    }

    /// <summary>
    /// Locked is tested first, so an empty area list reports Locked. If every area is Unlock, the
    /// result is Unlock; any mix gives null.
    /// </summary>
    public void UpdateLockAllStatus()
    {
        if (checksIfAllHaveSameLockStatus(LockingType.Locked))
        {
            this.LockAllStatus = LockingType.Locked;
            return;
        }

        if (checksIfAllHaveSameLockStatus(LockingType.Unlock))
        {
            this.LockAllStatus = LockingType.Unlock;
            return;
        }

        this.LockAllStatus = null;
    }

    /// <summary>
    /// Each column shows when at least one way supports it; with no ways, all four flags are false.
    /// </summary>
    public void UpdateShowCurrentLimiterColumn() => this.ShowCurrentLimiterColumn = this.m_ways.Any(x => x.SupportsCurrentLimiter);

    public void UpdateShowDampingColumn() => this.ShowDampingColumn = this.m_ways.Any(x => x.SupportsDamping);

    public void UpdateShowDynamicEqColumn() => this.ShowDynamicEqColumn = this.m_ways.Any(x => x.SupportsDynamicEq);

    public void UpdateShowTruePowerLimiterColumn() => this.ShowTruePowerLimiterColumn = this.m_ways.Any(x => x.SupportsTruePowerLimiter);
}
