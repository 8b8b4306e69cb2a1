/*
 * Presents one remote audio device as a bindable system-list row. It mirrors values from the
 * device's remote components into change-notifying properties such as Dante name, MAC address,
 * temperature, preset info, link state and on/off. InitializeWrapper subscribes to the entity and
 * its components. updateRemoteableProperties then reads every value and derives AmpliStatus last.
 * Later changes arrive through property-changed handlers that each refresh one value, and most
 * component handlers ignore changes while IsInitializing is true. The Dante name is fetched in a
 * background retry loop, and DisposeManagedResources unhooks the updater, login and
 * cached-component handlers, disposes the helper and channel wrappers, and drops the cached
 * components.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Caliburn.Micro;
using DalroVio.Audio.Common.Comparers;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Helper;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Extensions.SystemList.Enum;
using DalroVio.Audio.Extensions.SystemList.Localization;
using DalroVio.Audio.Extensions.SystemList.ViewModels;
using DalroVio.Audio.Windows;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using DalroVio.Windows.Grouping;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Network;
using DalroVio.Security;

namespace DalroVio.Audio.Extensions.SystemList.Models;

public class SystemListWrapper : SystemListBaseWrapper
{
    #region Private Fields

    /// <summary>
    /// Key passed to every StartNewRecursive call that launches refreshDanteAsync.
    /// DisposeManagedResources hands the same key to RemoveInvokeContexts, so all of this wrapper's
    /// fetch contexts are removed together.
    /// </summary>
    private readonly object m_recursiveContextKey = new();

    private const double HUB_VOLTAGE_THRESHOLD = 5d;
    private AmpliStatus m_ampliStatus;
    private string m_arrayGroupName;
    private int m_availableFpspkLibVersion;
    private bool m_canOnOff;
    private bool m_canUpdatePresetsList;
    private string m_currentFpspkPresetListVersion;
    private bool m_currentPresetModified;
    /// <summary>
    /// The remote components cached here are resolved by attachEventsRemoteable. The update methods
    /// read their RemoteState, and DisposeManagedResources unhooks and nulls them.
    /// </summary>
    private IRemoteComponent<bool> m_currentPresetModifiedComponent;
    private string m_currentPresetName;
    private IRemoteComponent m_currentPresetNameComponent;
    private string m_danteName;
    private Scheduler.Task m_entityTask;
    private bool m_isEditable;
    private bool m_isFpspkPresetListOutOfDate;
    private bool m_isInitializing;
    private bool m_isLinkActive;
    private bool m_isLinked;
    private bool m_isReady;
    private string m_macAddress;
    private IRemoteComponent<PhysicalAddress> m_macAddressComponent;
    private double? m_mainsMaxCurrent;
    private bool m_mayModifyStatus;
    private bool m_onOff;
    private string m_rackName;
    private IRemoteComponent<bool> m_readyComponent;
    private bool m_supportOnOff;
    private double m_temperature;
    private IProvideTemperature m_temperatureComponent;
    private TemperatureState m_tempState;
    /// <summary>
    /// Created once, from the first entity that implements ISupportStandby, and reused on later
    /// attaches. Its Standby value drives OnOff, and its CanSetStandby value feeds CanOnOff.
    /// </summary>
    private StandbyViewModelHelper m_standbyHelper;

    #endregion Private Fields

    #region Public Constructors

    /// <summary>
    /// Builds an empty channel list and hooks the login and library-updater events before any
    /// entity is known.
    /// </summary>
    public SystemListWrapper()
    {
        // Permission depends on the logged-in user, so each login re-runs the permission check.
        AccessManager.Instance.OnUserLoggedIn += AccessManager_OnUserLoggedIn;
        m_channels = [];
        // The UI binds to this read-only view, while evaluateChannels and dispose change the
        // underlying thread-safe collection.
        Channels = m_channels.AsReadOnlyBindable();
        // Removing the handler before adding it means the shared updater holds at most one
        // registration of this handler for this instance.
        IoC.Get<IFpspkUpdater>().Refreshed -= IFpspkUpdater_OnRefreshed;
        IoC.Get<IFpspkUpdater>().Refreshed += IFpspkUpdater_OnRefreshed;
        // If no remoteable entity is available yet, this returns without a change, and
        // OnRemoteableSetted runs it again once one is set.
        updateMayModifyStatus();
    }

    #endregion Public Constructors

    #region Public Properties

    public DalroVio.MVVM.ReadOnlyBindableCollection<AudioChannelWrapper> Channels { get; private set; }
    private readonly ThreadSafeObservableCollection<AudioChannelWrapper> m_channels;

    /// <summary>
    /// Rebuilds the channel wrappers only when the entity's channel set looks different. It uses
    /// the entity's own channel list when it provides one, and otherwise uses child containers
    /// whose name mentions "channel". Old wrappers are disposed before the new sorted list is
    /// built.
    /// </summary>
    private void evaluateChannels(IComponentContainer container)
    {
        if (container is null) return;

        if (container is IProvideSystemListChannels card)
        {
            // Only the count is compared on this path, so a list of the same length keeps the
            // existing wrappers.
            if (card.Channels.Count() == m_channels.Count)
                return;
            // The previous wrappers are disposed before the list is cleared, so none of them
            // outlive their place in the collection.
            m_channels.DisposeAllThenClear();
            foreach (var ch in card.Channels)
            {
                var w = new AudioChannelWrapper(this, ch);
                // Inserting through ChannelComparer keeps Channels ordered whatever order the
                // entity enumerates them in.
                m_channels.AddSorted(w, ChannelComparer.Default);
            }
        }
        else
        {
            // The match ignores case, so container names like "Channel 1" or "InputChannels" are
            // both picked up.
            var well_know_channels = container.FindChildren<IComponentContainer>(x =>
               x.ContainerName.ToLower().Contains("channel"))
               .ToList();
            // The count test runs first, so Channels[i] is indexed only when both lists have the
            // same length. The != on the interface type compares references position by position.
            var channel_changed = well_know_channels.Count != Channels.Count ||
                                  well_know_channels.Where((t, i) => t != Channels[i].Channel).Any();
            if (!channel_changed) return;
            m_channels.DisposeAllThenClear();
            foreach (var c in well_know_channels)
            {
                // A container is wrapped unless it is an IActivableItem whose IsItemActive is
                // false. Containers that are not activable at all are always wrapped.
                if (c is not IActivableItem { IsItemActive: false })
                {
                    var w = new AudioChannelWrapper(this, c);
                    m_channels.AddSorted(w, ChannelComparer.Default);
                }
            }
        }
    }

    /// <summary>
    /// Holds the localized "fetching" text while refreshDanteAsync runs, then the component's
    /// RemoteState or an empty string.
    /// </summary>
    public string DanteName
    {
        get => m_danteName;
        private set
        {
            if (m_danteName == value) return;
            m_danteName = value;
            OnPropertyChanged(nameof(DanteName));
        }
    }

    /// <summary>
    /// Formatted by updateMacAddress as colon-separated two-digit hex bytes, or empty when no MAC
    /// component was found.
    /// </summary>
    public string MacAddress
    {
        get => m_macAddress;
        private set
        {
            if (m_macAddress == value) return;
            m_macAddress = value;
            OnPropertyChanged(nameof(MacAddress));
        }
    }

    /// <summary>
    /// Holds the value of GetTemperaturePercentage. The setter re-derives AmpliStatus because a
    /// value above 70 selects OverTemperature.
    /// </summary>
    public double Temperature
    {
        get => m_temperature;
        private set
        {
            if (Equals(m_temperature, value)) return;
            m_temperature = value;
            OnPropertyChanged(nameof(Temperature));
            updateAmpliStatus();
        }
    }

    /// <summary>
    /// Copied from the entity when it provides temperature, otherwise derived from Temperature by
    /// the thresholds in updateTempState.
    /// </summary>
    public TemperatureState TempState
    {
        get => m_tempState;
        private set
        {
            if (Equals(m_tempState, value)) return;
            m_tempState = value;
            OnPropertyChanged(nameof(TempState));
        }
    }

    /// <summary>
    /// define if device can turn of/off
    /// </summary>
    public bool CanOnOff
    {
        // Written only by updateCanOnOff.
        get => m_canOnOff;
        private set
        {
            if (m_canOnOff == value) return;
            m_canOnOff = value; OnPropertyChanged(nameof(CanOnOff));
        }
    }

    /// <summary>
    /// True exactly when the entity implements ISupportStandby. Together with OnOff being false, it
    /// yields the RemoteOff status.
    /// </summary>
    public bool SupportOnOff
    {
        get => m_supportOnOff;
        private set
        {
            if (m_supportOnOff == value) return;
            m_supportOnOff = value;
            OnPropertyChanged(nameof(SupportOnOff));
        }
    }

    /// <summary>
    /// Shows "n/a" when the entity is not rackable or has no linked rack.
    /// </summary>
    public string RackName
    {
        get => m_rackName;
        private set
        {
            if (m_rackName == value) return;
            m_rackName = value;
            OnPropertyChanged(nameof(RackName));
        }
    }

    /// <summary>
    /// Result of the per-device access check. The setter recomputes CanOnOff before raising its own
    /// notification, so CanOnOff is already current when listeners react to this change.
    /// </summary>
    public bool MayModifyStatus
    {
        get => m_mayModifyStatus;
        private set
        {
            if (m_mayModifyStatus == value) return;
            m_mayModifyStatus = value;
            updateCanOnOff();
            OnPropertyChanged(nameof(MayModifyStatus));
        }
    }

    /// <summary>
    /// A write from the UI passes true, so the new value is pushed into the standby helper as
    /// Standby = !value.
    /// </summary>
    public bool OnOff
    {
        get => m_onOff;
        set => setOnOff(value, true);
    }

    /// <summary>
    /// Mirrors the PresetModified component. It keeps its last value when the entity offers no such
    /// component.
    /// </summary>
    public bool CurrentPresetModified
    {
        get => m_currentPresetModified;
        private set
        {
            if (m_currentPresetModified == value) return;
            m_currentPresetModified = value;
            OnPropertyChanged(nameof(CurrentPresetModified));
        }
    }

    /// <summary>
    /// get/set current preset for this device
    /// </summary>
    public string CurrentPresetName
    {
        // Empty when the entity provides no current-preset-name component.
        get => m_currentPresetName;
        private set
        {
            if (m_currentPresetName == value) return;
            m_currentPresetName = value;
            OnPropertyChanged(nameof(CurrentPresetName));
        }
    }

    /// <summary>
    /// get overall device status
    /// </summary>
    public AmpliStatus AmpliStatus
    {
        // Written only by updateAmpliStatus, which applies a fixed priority over initialization,
        // link, alarm, temperature and on/off state.
        get => m_ampliStatus;
        private set
        {
            if (m_ampliStatus == value) return;
            m_ampliStatus = value;
            OnPropertyChanged(nameof(AmpliStatus));
        }
    }

    /// <summary>
    /// Filled by updateEntityTask with the scheduler task found for the entity's LinkId.
    /// </summary>
    public Scheduler.Task EntityTask
    {
        get => m_entityTask;
        set
        {
            if (m_entityTask == value) return;
            m_entityTask = value;
            OnPropertyChanged(nameof(EntityTask));
        }
    }

    /// <summary>
    /// Stored as text. The setter re-evaluates the out-of-date flag, which parses it back to an
    /// integer.
    /// </summary>
    public string CurrentFpspkPresetListVersion
    {
        get => m_currentFpspkPresetListVersion;
        private set
        {
            if (m_currentFpspkPresetListVersion == value) return;
            m_currentFpspkPresetListVersion = value;
            OnPropertyChanged(nameof(CurrentFpspkPresetListVersion));
            updateIsFpspkPresetListOutOfDate();
        }
    }

    /// <summary>
    /// Mirrors the entity's link-active flag. Any change re-derives AmpliStatus, where false gives
    /// Offline.
    /// </summary>
    public bool IsLinkActive
    {
        get => m_isLinkActive;
        private set
        {
            if (m_isLinkActive == value) return;
            m_isLinkActive = value;
            // Only the false-to-true edge starts a fetch. On link down, the running loop sees
            // IsLinkActive as false and stops retrying.
            if (m_isLinkActive)
                Task.Factory.StartNewRecursive(refreshDanteAsync, m_recursiveContextKey);//rilanciato il recursive per rispondere correttamente ai link up e link down
            OnPropertyChanged(nameof(IsLinkActive));
            updateAmpliStatus();
        }
    }

    /// <summary>
    /// Mirrors the entity's linked flag. When it is false, AmpliStatus becomes Virtual regardless
    /// of the later checks.
    /// </summary>
    public bool IsLinked
    {
        get => m_isLinked;
        private set
        {
            if (m_isLinked == value) return;
            m_isLinked = value;
            OnPropertyChanged(nameof(IsLinked));
            updateAmpliStatus();
        }
    }

    /// <summary>
    /// get whenever current installed compiled code is aligned to the available
    /// fpspk presets library
    /// </summary>
    public bool IsFpspkPresetListOutOfDate
    {
        // True when the parsed installed version is lower than AvailableFpspkLibVersion.
        get => m_isFpspkPresetListOutOfDate;
        private set
        {
            if (m_isFpspkPresetListOutOfDate == value)
                return;

            m_isFpspkPresetListOutOfDate = value;
            // CanUpdatePresetsList depends on this flag, so it is recomputed before the change is
            // announced.
            updateCanUpdatePresetList();
            OnPropertyChanged(nameof(IsFpspkPresetListOutOfDate));
        }
    }

    /// <summary>
    /// Latest library version for the entity's model, as reported by the updater. A change re-runs
    /// the out-of-date comparison.
    /// </summary>
    public int AvailableFpspkLibVersion
    {
        get => m_availableFpspkLibVersion;
        private set
        {
            if (value == m_availableFpspkLibVersion)
                return;

            m_availableFpspkLibVersion = value;
            OnPropertyChanged(nameof(AvailableFpspkLibVersion));
            updateIsFpspkPresetListOutOfDate();
        }
    }

    /// <summary>
    /// True only when the entity supports library updates and its preset list is out of date.
    /// </summary>
    public bool CanUpdatePresetsList
    {
        get => m_canUpdatePresetsList;
        private set
        {
            if (m_canUpdatePresetsList == value) return;
            m_canUpdatePresetsList = value;
            OnPropertyChanged(nameof(CanUpdatePresetsList));
        }
    }

    /// <summary>
    /// Null when the entity does not provide a mains current limit component.
    /// </summary>
    public double? MainsMaxCurrent
    {
        get => m_mainsMaxCurrent;
        private set
        {
            if (Equals(m_mainsMaxCurrent, value)) return;
            m_mainsMaxCurrent = value;
            OnPropertyChanged(nameof(MainsMaxCurrent));
        }
    }

    /// <summary>
    /// Public so that external code can set it. Setting it also refreshes CanOnOff and AmpliStatus,
    /// which show IsInitializing while true.
    /// </summary>
    public bool IsInitializing
    {
        get => m_isInitializing;
        set
        {
            if (m_isInitializing == value) return;
            m_isInitializing = value;
            updateCanOnOff();
            updateAmpliStatus();
            // Component handlers skip changes while initializing, so the transition to false
            // triggers a full re-read to catch up on them. The nested updateIsInitializing call
            // then finds the value unchanged and returns.
            if (!m_isInitializing)
                updateRemoteableProperties();
            OnPropertyChanged(nameof(IsInitializing));
        }
    }

    /// <summary>
    /// True only when an entity is set and reports itself editable.
    /// </summary>
    public bool IsEditable
    {
        get => m_isEditable;
        private set
        {
            if (m_isEditable == value) return;
            m_isEditable = value;
            OnPropertyChanged(nameof(IsEditable));
        }
    }

    /// <summary>
    /// get whenever rack mounted device is ready
    /// ready to be energized
    /// </summary>
    public bool IsReady
    {
        // True only when the ready component exists and its RemoteState is true.
        get => m_isReady;
        private set
        {
            if (m_isReady == value) return;
            m_isReady = value;
            OnPropertyChanged(nameof(IsReady));
            updateAmpliStatus();
        }
    }

    /// <summary>
    /// get the array group ref. name
    /// </summary>
    public string ArrayGroupName
    {
        // Shows "n/a" when the entity is not array-groupable or has no linked group.
        get => m_arrayGroupName;
        private set
        {
            if (m_arrayGroupName == value) return;
            m_arrayGroupName = value;
            OnPropertyChanged(nameof(ArrayGroupName));
        }
    }

    #endregion Public Properties


    /// <summary>
    /// A library refresh can change the latest available version, which in turn can flip
    /// IsFpspkPresetListOutOfDate.
    /// </summary>
    private void IFpspkUpdater_OnRefreshed(object sender, EventArgs e)
    {
        updateFpspkAvailableVersion();
    }

    /// <summary>
    /// The MayModifyStatus setter recomputes CanOnOff only when the permission changes, so the
    /// direct call covers the case where it stays the same.
    /// </summary>
    private void AccessManager_OnUserLoggedIn(object sender, EventArgsWrapper<string> e)
    {
        updateMayModifyStatus();
        updateCanOnOff();
    }

    private void RemoteableName_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only a change of the name's editable state re-runs UpdateName. Other property changes of
        // the name component are ignored.
        if (e.PropertyName == nameof(IRemoteableComponent.EditableState))
        {
            UpdateName();
        }
    }

    /// <summary>
    /// Routes entity property changes to the matching update method by bare property name. Names
    /// not listed here are ignored.
    /// </summary>
    private void entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(AudioSystem.Name):
                {
                    UpdateName();
                    break;
                }
            case nameof(IProvideCommunicationAddress.CommunicationAddress):
                {
                    UpdateCommunicationAddress();
                    break;
                }
            // A change of the wrapped entity can change whether standby is supported, so only
            // CanOnOff is recomputed.
            case nameof(RemoteEntityWrapper.Entity):
                {
                    updateCanOnOff();
                    break;
                }
            case nameof(IRemoteableEntity.IsLinkActive):
                {
                    updateIsLinkActive();
                    break;
                }
            case nameof(IRemoteableEntity.IsLinked):
                {
                    updateIsLinked();
                    break;
                }
            case nameof(IGlobalAlarmable.GlobalAlarm):
                {
                    updateAmpliStatus();
                    break;
                }
            case nameof(IRemoteableEntity.LinkId):
                {
                    // The scheduler task is looked up by LinkId, so a new link id means a new
                    // lookup.
                    updateEntityTask();
                    break;
                }
            case nameof(IFpspkLibraryUpdatateableEntity.CurrentFpspkPresetListVersion):
                {
                    updateCurrentFpspkPresetListVersion();
                    break;
                }
            case nameof(IProvideTemperature.TempState):
                updateTempState();
                break;
            case nameof(IRemoteableEntity.IsInitializing):
                {
                    updateIsInitializing();
                    break;
                }

            // The entity's channel set changed, so the wrappers are re-evaluated against it.
            case nameof(IProvideSystemListChannels.Channels):
                {
                    evaluateChannels(RemoteableEntity);
                    break;
                }
        }
    }


    private void DanteName_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Ignored while initializing. The full refresh that runs when initialization ends reads
        // the name again.
        if (IsInitializing) return;
        if (e.PropertyName == nameof(IRemoteableComponent.RemoteState))
        {
            updateDanteName();
        }
    }

    /// <summary>
    /// A Standby change updates OnOff without writing back to the helper, and a CanSetStandby
    /// change updates CanOnOff.
    /// </summary>
    private void standbyHelper_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (IsInitializing) return;
        switch (e.PropertyName)
        {
            case nameof(StandbyViewModelHelper.Standby):
                updateOnOff();
                break;

            case nameof(StandbyViewModelHelper.CanSetStandby):
                updateCanOnOff();
                break;
        }
    }

    private void CurrentPresetNameComponent_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (IsInitializing) return;
        if (e.PropertyName == nameof(IRemoteableComponent.RemoteState))
        {
            updateCurrentPresetInfo();
        }
    }

    /// <summary>
    /// A RemoteState change of the ready component refreshes IsReady, and through its setter
    /// AmpliStatus.
    /// </summary>
    private void ReadyComponent_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (IsInitializing) return;
        if (e.PropertyName == nameof(IRemoteableComponent.RemoteState))
        {
            updateIsReady();
        }
    }

    private void MainsCurrentLimit_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (IsInitializing) return;
        if (e.PropertyName == nameof(IRemoteableComponent.RemoteState))
        {
            updateMainsCurrentLimit();
        }
    }

    /// <summary>
    /// Each link-up event starts a new Dante name fetch under the shared context key.
    /// </summary>
    private void RemoteableEntity_OnLinkUp(object sender, LinkUpEventArgs e)
    {
        Task.Factory.StartNewRecursive(refreshDanteAsync, m_recursiveContextKey);
    }

    /// <summary>
    /// Both the Temperature and TemperaturePercentage components route here. Either one re-reads
    /// the value through GetTemperaturePercentage.
    /// </summary>
    private void m_temperatureComponent_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (IsInitializing) return;
        if (e.PropertyName == nameof(IRemoteableComponent.RemoteState))
        {
            updateTemperature();
        }
    }

    private void CurrentPresetModifiedComponent_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (IsInitializing) return;
        if (e.PropertyName == nameof(IRemoteableComponent.RemoteState))
        {
            updateCurrentPresetModified();
        }
    }

    /// <summary>
    /// The base handler runs first. Because &amp;&amp; binds tighter than ||, a fetch starts when
    /// IsUpdateInProgress changed while the name reads "N/D", or on any change while the name is
    /// empty. refreshDanteAsync itself returns at once while an update is in progress.
    /// </summary>
    protected override void RemoteWrap_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        base.RemoteWrap_PropertyChanged(sender, e);
        if (e.PropertyName == nameof(RemoteWrap.IsUpdateInProgress) && DanteName == "N/D" || DanteName == "")
        {
            Task.Factory.StartNewRecursive(refreshDanteAsync, m_recursiveContextKey);
        }
    }

    private void MacAddressComponent_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (IsInitializing) return;
        if (e.PropertyName == nameof(IRemoteableComponent.RemoteState))
        {
            updateMacAddress();
        }
    }

    /// <summary>
    /// Hooks this wrapper to the current entity and its components, and resolves the components
    /// cached in fields. Most subscriptions remove the handler before adding it, so repeated
    /// attaches leave a single registration.
    /// </summary>
    private void attachEventsRemoteable()
    {
        var remote = RemoteableEntity;
        if (remote is null) return;
        (remote as INotifyPropertyChanged).PropertyChanged -= entity_PropertyChanged;//per evitare registrazioni doppie...
        (remote as INotifyPropertyChanged).PropertyChanged += entity_PropertyChanged;
        remote.LinkUp -= RemoteableEntity_OnLinkUp;
        remote.LinkUp += RemoteableEntity_OnLinkUp;
        // The name component is optional, so it is hooked only when present.
        if (remote.RemoteableName is not null)
        {
            remote.RemoteableName.PropertyChanged -= RemoteableName_PropertyChanged;
            remote.RemoteableName.PropertyChanged += RemoteableName_PropertyChanged;
        }

        if (remote is IProvideDanteInfo provideDanteInfo)
        {
            if (provideDanteInfo.DanteName is not null)
            {
                provideDanteInfo.DanteName.PropertyChanged -= DanteName_PropertyChanged;
                provideDanteInfo.DanteName.PropertyChanged += DanteName_PropertyChanged;
            }
        }

        // The temperature source is replaced only when the entity provides one, and otherwise the
        // previous cache is kept. TempState is seeded here because later changes arrive only
        // through entity_PropertyChanged.
        if (remote is IProvideTemperature provideTemp)
        {
            m_temperatureComponent = provideTemp;
            TempState = provideTemp.TempState;
        }

        if (m_temperatureComponent is not null)
        {
            m_temperatureComponent.Temperature.PropertyChanged -= m_temperatureComponent_PropertyChanged;
            m_temperatureComponent.Temperature.PropertyChanged += m_temperatureComponent_PropertyChanged;
            m_temperatureComponent.TemperaturePercentage.PropertyChanged -= m_temperatureComponent_PropertyChanged;
            m_temperatureComponent.TemperaturePercentage.PropertyChanged += m_temperatureComponent_PropertyChanged;
        }

        // The helper is created only once. A later entity does not replace an existing helper.
        if (m_standbyHelper is null && remote is ISupportStandby standby)
            m_standbyHelper = new StandbyViewModelHelper(standby);

        if (m_standbyHelper is not null)
        {
            m_standbyHelper.PropertyChanged += standbyHelper_PropertyChanged;
            // When the user lacks permission to modify the device, true is passed, locking the
            // desired standby component.
            if (remote is ISupportStandby { DesiredStandby: { } desiredStandby })
                desiredStandby.SetRemotelyLocked(!MayModifyStatus);
        }

        // The MAC component is resolved only when nothing is cached. The dedicated interface is
        // tried first, then a search for a PhysicalAddress component whose descriptor name
        // contains "mac address".
        if (m_macAddressComponent is null)
        {
            if (remote is IProvideMacAddress provideMacAddress)
            {
                m_macAddressComponent = provideMacAddress.MacAddress;
            }
            else
            {
                // The comparison ignores case, so a descriptor named "MAC Address" matches, while
                // a component without a descriptor is skipped.
                m_macAddressComponent = remote.FindComponents<IRemoteComponent<PhysicalAddress>>(c =>
                        c.StateDetails is not null && c.StateDetails.Descriptor is not null &&
                        c.StateDetails.Descriptor.Name.ToLower().Contains("mac address"))
                    .FirstOrDefault();
            }
        }

        if (m_macAddressComponent is not null)
        {
            m_macAddressComponent.PropertyChanged -= MacAddressComponent_OnPropertyChanged;
            m_macAddressComponent.PropertyChanged += MacAddressComponent_OnPropertyChanged;
        }

        // Like the MAC component, the preset-name component is resolved only when nothing is
        // cached.
        if (m_currentPresetNameComponent is null)
        {
            m_currentPresetNameComponent = remote is IProvideCurrentPresetInfo provideCurrentPresetInfoComponent
                ? provideCurrentPresetInfoComponent.CurrentPresetName
                : null;
        }

        if (m_currentPresetNameComponent is not null)
        {
            m_currentPresetNameComponent.PropertyChanged -= CurrentPresetNameComponent_OnPropertyChanged;
            m_currentPresetNameComponent.PropertyChanged += CurrentPresetNameComponent_OnPropertyChanged;
        }

        // Unlike the other cached components, this one is re-resolved on every attach and becomes
        // null when the entity lacks support.
        m_currentPresetModifiedComponent = remote is ISupportPresetModified modified ? modified.PresetModified : null;
        if (m_currentPresetModifiedComponent is not null)
        {
            m_currentPresetModifiedComponent.PropertyChanged -= CurrentPresetModifiedComponent_OnPropertyChanged;
            m_currentPresetModifiedComponent.PropertyChanged += CurrentPresetModifiedComponent_OnPropertyChanged;
        }

        // The ready component is also resolved only when nothing is cached.
        if (m_readyComponent is null)
        {
            m_readyComponent = remote is IProvideReady provideReady ? provideReady.Ready : null;
        }

        if (m_readyComponent is not null)
        {
            m_readyComponent.PropertyChanged -= ReadyComponent_OnPropertyChanged;
            m_readyComponent.PropertyChanged += ReadyComponent_OnPropertyChanged;
        }

        // The mains limit component is not cached. It is looked up from the entity on each attach,
        // detach and update.
        if (remote is IProvideMainsLimit provideMainsLimits && provideMainsLimits.MainsCurrentLimit is not null)
        {
            provideMainsLimits.MainsCurrentLimit.PropertyChanged -= MainsCurrentLimit_PropertyChanged;
            provideMainsLimits.MainsCurrentLimit.PropertyChanged += MainsCurrentLimit_PropertyChanged;
        }
    }

    /// <summary>
    /// On a RemoteState change, re-derives OnOff from the standby helper.
    /// </summary>
    private void standbyStatusComponent_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IRemoteableComponent.RemoteState))
        {
            updateOnOff();
        }
    }

    /// <summary>
    /// Mirrors attachEventsRemoteable by removing the same handlers. The cached component fields
    /// are kept, so a later attach reuses them.
    /// </summary>
    private void detachEventsRemoteable()
    {
        var remote = RemoteableEntity;
        if (remote is null) return;
        (remote as INotifyPropertyChanged).PropertyChanged -= entity_PropertyChanged;
        remote.LinkUp -= RemoteableEntity_OnLinkUp;
        if (remote.RemoteableName is not null)
        {
            remote.RemoteableName.PropertyChanged -= RemoteableName_PropertyChanged;
        }

        if (remote is IProvideDanteInfo provideDanteInfo)
        {
            if (provideDanteInfo.DanteName is not null)
            {
                provideDanteInfo.DanteName.PropertyChanged -= DanteName_PropertyChanged;
            }
        }

        if (m_temperatureComponent is not null)
        {
            m_temperatureComponent.Temperature.PropertyChanged -= m_temperatureComponent_PropertyChanged;
            m_temperatureComponent.TemperaturePercentage.PropertyChanged -= m_temperatureComponent_PropertyChanged;
        }

        if (m_standbyHelper is not null) m_standbyHelper.PropertyChanged -= standbyHelper_PropertyChanged;
        if (m_macAddressComponent is not null)
        {
            m_macAddressComponent.PropertyChanged -= MacAddressComponent_OnPropertyChanged;
        }

        if (m_currentPresetNameComponent is not null)
        {
            m_currentPresetNameComponent.PropertyChanged -= CurrentPresetNameComponent_OnPropertyChanged;
        }

        if (m_currentPresetModifiedComponent is not null)
        {
            m_currentPresetModifiedComponent.PropertyChanged -= CurrentPresetModifiedComponent_OnPropertyChanged;
        }

        if (m_readyComponent is not null)
        {
            m_readyComponent.PropertyChanged -= ReadyComponent_OnPropertyChanged;
        }

        if (remote is IProvideMainsLimit provideMainsLimits && provideMainsLimits.MainsCurrentLimit is not null)
        {
            provideMainsLimits.MainsCurrentLimit.PropertyChanged -= MainsCurrentLimit_PropertyChanged;
        }
    }

    /// <summary>
    /// Tries to get a fresh Dante name from the device, then publishes whatever name the component
    /// holds. It does nothing without a wrapper, during an update, while the link is down, or when
    /// the entity has no Dante info.
    /// </summary>
    private async Task refreshDanteAsync()
    {
        if ((RemoteWrap is null) || RemoteWrap.IsUpdateInProgress || !IsLinkActive || RemoteableEntity is not IProvideDanteInfo) return;
        // Shows a localized placeholder while the fetch runs. updateDanteName replaces it at the
        // end.
        DanteName = LocalizationManager.GetResource<string>(TextKeysSysList.Fetching);
        // Up to four attempts, each waiting 4 s before trying and 2 s after a failure. A first-try
        // success finishes after about 4 s, and four failures take about 24 s.
        for (var i = 0; i < 4; i++)
        {
            if (!IsLinkActive) break; // se non è piu operativo il link esco direttamente
            await Task.Delay(4000);
            // The entity is re-checked on each pass because it can change during the delays. A
            // true result from RefreshDanteName ends the retries.
            if (RemoteableEntity is IProvideDanteInfo provideDanteInfo && provideDanteInfo.RefreshDanteName()) break;
            await Task.Delay(2000);
        }

        // Runs whether or not the fetch succeeded, so the placeholder is always replaced by the
        // component's value or an empty string.
        updateDanteName();
    }

    /// <summary>
    /// Derives a single status from the other properties in fixed priority order. With no entity
    /// and not initializing, the previous status stays.
    /// </summary>
    private void updateAmpliStatus()
    {
        if (IsInitializing)
        {
            AmpliStatus = AmpliStatus.IsInitializing;
            return;
        }

        var remote = RemoteableEntity;
        if (remote is null) return;
        var globAlarm = remote as IGlobalAlarmable;
        if (!IsLinked)
        {
            AmpliStatus = AmpliStatus.Virtual;
        }
        else if (!IsLinkActive)
        {
            AmpliStatus = AmpliStatus.Offline;
        }
        else if (globAlarm is not null && globAlarm.GlobalAlarm != AlarmSeverity.Unknown)
        {
            // Once the global alarm is known, it alone decides the status. The temperature and
            // on/off checks are reached only when there is no alarm source or it reports Unknown.
            AmpliStatus = globAlarm.GlobalAlarm == AlarmSeverity.NoAlarm ? AmpliStatus.Ready : AmpliStatus.Alarm;
        }
        else if (Temperature > 70)
        {
            // Temperature holds a percentage, so 71 selects OverTemperature and exactly 70 does
            // not.
            AmpliStatus = AmpliStatus.OverTemperature;
        }
        else if (SupportOnOff && !OnOff)
        {
            // The device supports standby and is currently in standby.
            AmpliStatus = AmpliStatus.RemoteOff;
        }
        else
        {
            AmpliStatus = AmpliStatus.Ready;
        }
    }

    /// <summary>
    /// Skipped while initializing. The full refresh after initialization sets the group name.
    /// </summary>
    private void updateArrayGroup()
    {
        if (IsInitializing) return;
        ArrayGroupName = RemoteableEntity is IArrayGroupableEntity gle && gle.LinkedArrayGroup is not null
            ? gle.LinkedArrayGroup.Name
            : "n/a";
    }

    /// <summary>
    /// All four conditions must hold. For example, a standby-capable entity whose helper allows
    /// standby is still locked when the user lacks permission.
    /// </summary>
    private void updateCanOnOff()
    {
        CanOnOff = RemoteableEntity is ISupportStandby && m_standbyHelper is { CanSetStandby: true } && !IsInitializing && MayModifyStatus;
    }

    private void updateCanUpdatePresetList()
    {
        CanUpdatePresetsList = RemoteableEntity is IFpspkLibraryUpdatateableEntity && IsFpspkPresetListOutOfDate;
    }

    /// <summary>
    /// The explicit call covers the case where the version string did not change, because the
    /// setter then returns without re-running the comparison.
    /// </summary>
    private void updateCurrentFpspkPresetListVersion()
    {
        if (RemoteableEntity is not IFpspkLibraryUpdatateableEntity fspkUpdatable) return;
        CurrentFpspkPresetListVersion = fspkUpdatable.CurrentFpspkPresetListVersion.ToString();
        updateIsFpspkPresetListOutOfDate();
    }

    /// <summary>
    /// The untyped component's RemoteState is shown through ToString.
    /// </summary>
    private void updateCurrentPresetInfo()
    {
        CurrentPresetName = m_currentPresetNameComponent is not null
            ? m_currentPresetNameComponent.RemoteState.ToString()
            : string.Empty;
    }

    private void updateCurrentPresetModified()
    {
        if (m_currentPresetModifiedComponent is not null)
        {
            CurrentPresetModified = m_currentPresetModifiedComponent.RemoteState;
        }
    }

    /// <summary>
    /// Each null link in the chain (entity, Dante info, name component, value) yields an empty
    /// string.
    /// </summary>
    private void updateDanteName()
    {
        DanteName = (RemoteableEntity as IProvideDanteInfo)?.DanteName?.RemoteState ?? string.Empty;
    }

    private void updateEntityTask()
    {
        var remote = RemoteableEntity;
        if (remote is null) return;

        // Looks up the scheduler task for this device's LinkId from the system-list feature.
        EntityTask = IoC
            .Get<SystemListFeature>()
            .GetTaskFromUniqueId(remote.LinkId);
    }

    private void updateFpspkAvailableVersion()
    {
        var remote = RemoteableEntity;
        if (remote is null) return;

        // Asks the shared updater for the latest library version for this entity's model.
        AvailableFpspkLibVersion = IoC
            .Get<IFpspkUpdater>()
            .GetLastLibraryVersion(remote.Model);
    }

    private void updateIsEditable()
    {
        var remote = RemoteableEntity;
        IsEditable = remote is not null && remote.IsEditable;
    }

    /// <summary>
    /// A version string that is not an integer (null, empty or non-numeric) leaves the flag
    /// unchanged. For example, "12" against 13 gives true, and "13" against 13 gives false.
    /// </summary>
    private void updateIsFpspkPresetListOutOfDate()
    {
        if (!int.TryParse(CurrentFpspkPresetListVersion, out var currentFspkLibVersion))
            return;
        IsFpspkPresetListOutOfDate = currentFspkLibVersion < AvailableFpspkLibVersion;
    }

    private void updateIsInitializing()
    {
        var remote = RemoteableEntity;
        // No entity counts as not initializing. If the flag was true, this false value triggers
        // the full refresh.
        IsInitializing = remote is not null && RemoteableEntity.IsInitializing;
    }

    private void updateIsLinkActive()
    {
        var remote = RemoteableEntity;
        if (remote is null) return;
        // Without an entity, the last known value is kept.
        IsLinkActive = remote.IsLinkActive;
    }

    private void updateIsLinked()
    {
        var remote = RemoteableEntity;
        if (remote is null) return;
        IsLinked = remote.IsLinked;
    }

    private void updateIsReady()
    {
        IsReady = m_readyComponent is { RemoteState: true };
    }

    private void updateMacAddress()
    {
        // Each byte is printed as two uppercase hex digits. Bytes 10 and 255 become "0A:FF".
        MacAddress = m_macAddressComponent is not null
            ? string.Join(":", m_macAddressComponent.RemoteState.GetAddressBytes().Select(z => z.ToString("X2")).ToArray())
            : string.Empty;
    }

    private void updateMainsCurrentLimit()
    {
        if (RemoteableEntity is IProvideMainsLimit provideMainsLimitComponent && provideMainsLimitComponent.MainsCurrentLimit is not null)
        {
            MainsMaxCurrent = provideMainsLimitComponent.MainsCurrentLimit.RemoteState;
        }
        else
        {
            MainsMaxCurrent = null;
        }
    }

    /// <summary>
    /// Checks access to the device by its serial, using the level and argument given here. Without
    /// an entity, the last result is kept.
    /// </summary>
    private void updateMayModifyStatus()
    {
        var remote = RemoteableEntity;
        if (remote is null) return;
        MayModifyStatus = AccessManager.Instance.Check(string.Format("ARMONIA.DEVICES.{0}", remote.Serial),
            2, string.Empty);
    }

    private void updateOnOff()
    {
        // With no standby helper the device counts as on, and otherwise OnOff is the inverse of
        // Standby.
        var onOff = m_standbyHelper is { Standby: var standby } ? !standby : true;
        setOnOff(onOff, false);
    }

    /// <summary>
    /// Stores the value and re-derives AmpliStatus. updateStandby controls whether the change is
    /// also written to the helper.
    /// </summary>
    private void setOnOff(bool onOff, bool updateStandby)
    {
        if (m_onOff == onOff) return;

        m_onOff = onOff;
        // Only user writes push the value to the helper. Updates that come from the helper pass
        // false, so the value is not echoed back.
        if (updateStandby)
        {
            var standby = !onOff;
            m_standbyHelper.Standby = standby;
        }

        OnPropertyChanged(nameof(OnOff));
        updateAmpliStatus();
    }

    /// <summary>
    /// Skipped while initializing. The full refresh after initialization sets the rack name.
    /// </summary>
    private void updateRack()
    {
        if (IsInitializing) return;
        RackName = RemoteableEntity is IRackableEntity rackableEntity && rackableEntity.LinkedRack is not null
            ? rackableEntity.LinkedRack.Name
            : "n/a";
    }

    /// <summary>
    /// Re-reads every mirrored value from the entity. IsInitializing is read first so the array
    /// group and rack guards see the current state. The inputs to CanOnOff and AmpliStatus are read
    /// before those values are derived.
    /// </summary>
    private void updateRemoteableProperties()
    {
        updateIsInitializing();
        UpdateName();
        updateArrayGroup();
        updateRack();
        updateMacAddress();
        UpdateCommunicationAddress();
        updateTemperature();
        updateSupportOnOff();
        UpdateModelName();
        updateCurrentPresetInfo();
        updateCurrentPresetModified();
        updateIsReady();
        updateIsLinked();
        updateIsLinkActive();
        updateEntityTask();
        updateCurrentFpspkPresetListVersion();
        updateFpspkAvailableVersion();
        updateMainsCurrentLimit();
        // The Dante fetch runs in the background, so the remaining updates do not wait for its
        // delays.
        Task.Factory.StartNewRecursive(refreshDanteAsync, m_recursiveContextKey);
        updateIsEditable();
        updateMayModifyStatus();
        updateCanOnOff();
        updateOnOff();
        updateAmpliStatus();
        // Channels are evaluated last, after all status properties are current.
        evaluateChannels(RemoteableEntity);
    }

    private void updateSupportOnOff()
    {
        SupportOnOff = RemoteableEntity is ISupportStandby;
    }

    private void updateTemperature()
    {
        // Without a temperature component, the last value is kept.
        if (m_temperatureComponent is null)
            return;

        Temperature = m_temperatureComponent.GetTemperaturePercentage();
    }

    private void updateTempState()
    {
        if (RemoteableEntity is IProvideTemperature provideTemperatureComponent)
        {
            TempState = provideTemperatureComponent.TempState;
        }
        else
        {
            // Used when the entity does not provide a state itself. For example, 74 gives None, 80
            // gives Warning, and 85 or more gives Error.
            TempState = Temperature switch
            {
                < 75 => TemperatureState.None,
                < 85 => TemperatureState.Warning,
                _ => TemperatureState.Error
            };
        }
    }

    /// <summary>
    /// Unhooks the shared updater, login and cached-component handlers, disposes the wrapper,
    /// helper and channels, and then clears the caches and Dante fetch contexts before calling the
    /// base dispose.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        IoC.Get<IFpspkUpdater>().Refreshed -= IFpspkUpdater_OnRefreshed;
        if (RemoteWrap is not null)
        {
            // The handler is removed before the wrapper is disposed, so disposal cannot call back
            // into this instance through it.
            RemoteWrap.PropertyChanged -= RemoteWrap_PropertyChanged;
            RemoteWrap.Dispose();
        }

        AccessManager.Instance.OnUserLoggedIn -= AccessManager_OnUserLoggedIn;
        if (m_temperatureComponent is not null)
        {
            m_temperatureComponent.Temperature.PropertyChanged -= m_temperatureComponent_PropertyChanged;
            m_temperatureComponent.TemperaturePercentage.PropertyChanged -= m_temperatureComponent_PropertyChanged;
        }
        if (m_standbyHelper is not null)
        {
            m_standbyHelper.PropertyChanged -= standbyHelper_PropertyChanged;
            m_standbyHelper.Dispose();
        }

        if (m_macAddressComponent is not null)
        {
            m_macAddressComponent.PropertyChanged -= MacAddressComponent_OnPropertyChanged;
        }

        if (m_currentPresetNameComponent is not null)
        {
            m_currentPresetNameComponent.PropertyChanged -= CurrentPresetNameComponent_OnPropertyChanged;
        }

        if (m_currentPresetModifiedComponent is not null)
        {
            m_currentPresetModifiedComponent.PropertyChanged -= CurrentPresetModifiedComponent_OnPropertyChanged;
        }

        if (m_readyComponent is not null)
        {
            m_readyComponent.PropertyChanged -= ReadyComponent_OnPropertyChanged;
        }

        m_channels.DisposeAllThenClear();

        // The caches are nulled so any later update call finds no component and leaves its value
        // unchanged.
        m_standbyHelper = null;
        m_currentPresetNameComponent = null;
        m_currentPresetModifiedComponent = null;
        m_temperatureComponent = null;
        m_readyComponent = null;
        m_macAddressComponent = null;

        // Removes the contexts registered under this wrapper's key, used by the Dante fetches.
        TaskFactoryExtensions.RemoveInvokeContexts(m_recursiveContextKey);
        base.DisposeManagedResources();
    }

    /// <summary>
    /// Once the entity is known, the permission check and channel list, which return early without
    /// one, can run.
    /// </summary>
    protected override void OnRemoteableSetted()
    {
        base.OnRemoteableSetted();
        updateMayModifyStatus();
        evaluateChannels(RemoteableEntity);
    }

    /// <summary>
    /// This class's handlers are removed before the base detaches its own.
    /// </summary>
    public override void DetachEventsWrapper()
    {
        detachEventsRemoteable();
        base.DetachEventsWrapper();
    }

    /// <summary>
    /// Attaching first creates the standby helper and caches the components that the full refresh
    /// then reads.
    /// </summary>
    public override void InitializeWrapper()
    {
        base.InitializeWrapper();
        attachEventsRemoteable();
        updateRemoteableProperties();
    }

    /// <summary>
    /// After the base refresh, every mirrored value is re-read from the entity.
    /// </summary>
    public override void Refresh(AudioSystem audioSystem)
    {
        base.Refresh(audioSystem);
        updateRemoteableProperties();
    }
}
