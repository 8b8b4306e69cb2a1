/*
 * Wraps an IViewsHost for display, deriving a ServerType from its interfaces and keeping
 * ServerStatus and ProjectId current. A host that is an IRemoteableEntity is tracked through the
 * audio system's remote-entity wrapper and link events, and its status is recomputed from its
 * LinkState. Any other host is treated as the local host server from InstSysDiscoveryManager and
 * compared with the current project. DisposeManagedResources undoes the constructor's
 * subscriptions along the same remoteable-or-local branch.
 */
namespace Armonia.UI.ViewModels.Wrappers;

using System;
using System.Linq;
using System.ComponentModel;
using Enum;
using DalroVio.Entities;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.BaseImplementations;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Windows;
using ITouchPanelEntity = DalroVio.Audio.Windows.PhysicalEntities.ITouchPanelEntity;
using DalroVio.Interfaces;
using Caliburn.Micro;

public class ViewsHostWrapper : DisposablePropertyChangedBase
{
    /// <summary>
    /// Null while no remote link exists for the host; audioSystemOnLinkCreated replaces it and
    /// audioSystemOnLinkRemoved clears it.
    /// </summary>
    private RemoteEntityWrapper? m_remoteEntityWrapper;
    private readonly IRemoteableEntity? m_asRemoteableEntity;
    private ServerStatus m_status;
    private Guid m_projectId;

    public IViewsHost ViewsHost { get; }

    public string Location { get; }

    public ServerType ServerType { get; }

    /// <summary>
    /// Like ProjectId, this setter raises PropertyChanged only when the value actually changes.
    /// </summary>
    public ServerStatus ServerStatus
    {
        get => this.m_status;
        private set
        {
            if (this.m_status.Equals(value))
            {
                return;
            }

            this.m_status = value;
            this.OnPropertyChanged(nameof(this.ServerStatus));
        }
    }

    public Guid ProjectId
    {
        get => this.m_projectId;
        private set
        {
            if (this.m_projectId.Equals(value))
            {
                return;
            }

            this.m_projectId = value;
            this.OnPropertyChanged(nameof(this.ProjectId));
        }
    }

    public ViewsHostWrapper(IViewsHost server, string location)
    {
        AudioSystem audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;
        this.ViewsHost = server;
        this.Location = location;
        this.m_asRemoteableEntity = server as IRemoteableEntity;
        // Matches the host by reference against the remote entities, and finds nothing when the
        // host is not linked yet.
        this.m_remoteEntityWrapper = audioSystem.RemoteEntities.FirstOrDefault(r => r.Entity == server);

        // WallMount is checked first, so a host implementing both the touch panel and a view-host
        // interface is reported as WallMount.
        if (server is ITouchPanelEntity)
            this.ServerType = ServerType.WallMount;
        else if (server is IViewHostStandaloneEntity || server is IVersoEntity)
            this.ServerType = ServerType.ViewHost;
        else
            this.ServerType = ServerType.Unknown;

        if (this.m_remoteEntityWrapper != null)
        {
            // The wrapper's ProjectId is read before subscribing, so the property starts out in
            // sync.
            this.ProjectId = this.m_remoteEntityWrapper.ProjectId;
            this.m_remoteEntityWrapper.PropertyChanged += this.remoteEntityWrapperOnPropertyChanged;
        }

        if (this.m_asRemoteableEntity != null)
        {
            this.evaluateServerStatus();
            this.m_asRemoteableEntity.PropertyChanged += this.asRemoteableEntityOnPropertyChanged;

            // These link events let the wrapper pick up or drop the remote wrapper after
            // construction.
            audioSystem.LinkCreated += this.audioSystemOnLinkCreated;
            audioSystem.LinkRemoved += this.audioSystemOnLinkRemoved;
        }
        else
        {
            this.evaluateLocalhostStatus();
            this.ProjectId = InstSysDiscoveryManager.Instance.LocalHostServer.ProjectId;
            InstSysDiscoveryManager.Instance.LocalHostServer.PropertyChanged += this.localHostServerOnPropertyChanged;
        }
    }

    private void remoteEntityWrapperOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName.Equals(nameof(this.ProjectId)))
            this.ProjectId = this.m_remoteEntityWrapper?.ProjectId ?? Guid.Empty;
    }

    private void localHostServerOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName.Equals(nameof(this.ProjectId)))
        {
            // Status is re-evaluated before ProjectId is assigned, so listeners to ProjectId
            // already see the matching ServerStatus.
            this.evaluateLocalhostStatus();
            this.ProjectId = InstSysDiscoveryManager.Instance.LocalHostServer.ProjectId;
        }
    }

    protected override void DisposeManagedResources()
    {
        base.DisposeManagedResources();

        if (this.m_remoteEntityWrapper != null)
        {
            this.m_remoteEntityWrapper.PropertyChanged -= this.remoteEntityWrapperOnPropertyChanged;
        }

        // The early return mirrors the constructor: a remoteable host never subscribed to the
        // local host server, so only the other path removes that handler.
        if (this.m_asRemoteableEntity != null)
        {
            AudioSystem audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;
            this.m_asRemoteableEntity.PropertyChanged -= this.asRemoteableEntityOnPropertyChanged;
            audioSystem.LinkCreated -= this.audioSystemOnLinkCreated;
            audioSystem.LinkRemoved -= this.audioSystemOnLinkRemoved;
            return;
        }

        InstSysDiscoveryManager.Instance.LocalHostServer.PropertyChanged -= this.localHostServerOnPropertyChanged;
    }

    /// <summary>
    /// A local host ProjectId of Guid.Empty, or one equal to IProvideProjectInfos.ProjectId, gives
    /// Available; any other id gives RunningOtherSystem.
    /// </summary>
    private void evaluateLocalhostStatus()
    {
        if (InstSysDiscoveryManager.Instance.LocalHostServer.ProjectId == Guid.Empty ||
            IoC.Get<IProvideProjectInfos>().ProjectId == InstSysDiscoveryManager.Instance.LocalHostServer.ProjectId)
        {
            this.ServerStatus = ServerStatus.Available;
        }
        else
        {
            this.ServerStatus = ServerStatus.RunningOtherSystem;
        }
    }

    /// <summary>
    /// Checks run in order. No wrapper or LinkState Created gives Virtual, Failed gives Offline,
    /// and a wrapper not valid for the current system gives RunningOtherSystem. Supported gives
    /// Available, and anything else gives Virtual. So a Failed link with no wrapper still reads
    /// Virtual.
    /// </summary>
    private void evaluateServerStatus()
    {
        if (this.m_remoteEntityWrapper is null || this.m_asRemoteableEntity?.LinkState == LinkState.Created)
        {
            this.ServerStatus = ServerStatus.Virtual;
            return;
        }

        if (this.m_asRemoteableEntity?.LinkState == LinkState.Failed)
        {
            this.ServerStatus = ServerStatus.Offline;
            return;
        }

        if (!this.m_remoteEntityWrapper.IsValidForTheCurrentSystem)
        {
            this.ServerStatus = ServerStatus.RunningOtherSystem;
            return;
        }

        if (this.m_asRemoteableEntity?.LinkState == LinkState.Supported)
        {
            this.ServerStatus = ServerStatus.Available;
            return;
        }

        this.ServerStatus = ServerStatus.Virtual;
    }

    private void asRemoteableEntityOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // nameof yields just "LinkState", so this reacts to the entity's LinkState notifications.
        if (e.PropertyName.Equals(nameof(this.m_asRemoteableEntity.LinkState)))
        {
            this.evaluateServerStatus();
        }
    }

    private void audioSystemOnLinkRemoved(object sender, LinkRemovedEventArgs e)
    {
        // Only the wrapper this instance tracks is handled. It is unsubscribed and dropped, and
        // ProjectId resets to Guid.Empty.
        if (e.Wrapper != this.m_remoteEntityWrapper)
            return;

        this.m_remoteEntityWrapper.PropertyChanged -= this.remoteEntityWrapperOnPropertyChanged;
        this.m_remoteEntityWrapper = null;
        this.ProjectId = Guid.Empty;
    }

    private void audioSystemOnLinkCreated(object sender, LinkCreatedEventArgs e)
    {
        // Matches on UniqueId rather than by reference. It then adopts the new wrapper, copies its
        // ProjectId and subscribes to its changes.
        if (this.ViewsHost.UniqueId != e.Wrapper.UniqueId)
            return;

        this.m_remoteEntityWrapper = e.Wrapper;
        this.ProjectId = this.m_remoteEntityWrapper.ProjectId;
        this.m_remoteEntityWrapper.PropertyChanged += this.remoteEntityWrapperOnPropertyChanged;
    }
}
