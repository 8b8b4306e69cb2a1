/*
 * Base view model for editing a device's Ethernet interface: it mirrors the model's remote IP,
 * subnet, gateway, routing mode and cable state into bindable properties, and sends edited values
 * back to the device. OnModelAssigned subscribes one handler per remote component, then
 * AlignValues copies the current remote values in; DisposeComponents detaches the same handlers.
 * Edit, CancelEdit and ConfirmEdit drive the Editable flag. ConfirmEdit starts ApplySettings on a
 * background task, which sends the subclass's command, waits for the device to drop and reappear,
 * relinks it and realigns the values.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Verso.Commands;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.PhysicalControls.Blocks.VersoNetworkConfig;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;
using DalroVio.Network.Abstraction;

namespace DalroVio.Audio.Models.PhysicalControls.UI.ViewModels;

/// <summary>
/// Subclasses supply only GetApplyCommand, and T lets them read interface-specific remote
/// components from Model.
/// </summary>
public abstract class BaseVersoEthernetViewModel<T> : BaseViewModel<T> where T : Ethernet
{
    private bool m_cable;
    private bool m_editable;
    private IPAddress m_gateway;
    private IPAddress m_ip;
    private bool m_isApplyingChanges;
    private NetworkRouting m_networkMode;

    private IPAddress m_subnet;
    
    public bool CableConnected
    {
        get => m_cable;
        protected set
        {
            // Each setter returns early on an equal value, so bindings get a notification only on
            // a real change.
            if (value == m_cable) return;
            m_cable = value;
            OnPropertyChanged();
        }
    }
    
    public bool Editable
    {
        get => m_editable;
        protected set
        {
            if (value == m_editable) return;
            m_editable = value;
            OnPropertyChanged();
        }
    }
    
    public IPAddress Gateway
	{
		get => m_gateway;
		set
		{
			// IPAddress overrides Equals to compare by value, so assigning an equal but distinct
			// address raises nothing.
			if (Equals(value, m_gateway)) return;
			m_gateway = value;
			OnPropertyChanged();
		}
	}
    
	public IPAddress IpAddress
	{
		get => m_ip;
		set
		{
			if (Equals(value, m_ip)) return;
			m_ip = value;
			OnPropertyChanged();
		}
	}

    public bool IsApplyingChanges
    {
        get => m_isApplyingChanges;
        private set
        {
            if (value == m_isApplyingChanges) return;
            m_isApplyingChanges = value;
            OnPropertyChanged();
        }
    }

    public NetworkRouting NetworkMode
	{
		get => m_networkMode;
		set
		{
			if (value == m_networkMode) return;
			m_networkMode = value;
			OnPropertyChanged();
		}
	}
	
	public IPAddress SubnetMask
	{
		get => m_subnet;
		set
		{
			if (Equals(value, m_subnet)) return;
			m_subnet = value;
			OnPropertyChanged();
		}
	}
	
	protected virtual void ModelCableConnectedOnPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		// Handlers react only to RemoteState changes; a missing model falls back to false,
		// IPAddress.Any or the default routing.
		if (e.PropertyName == nameof(RemoteComponent<bool>.RemoteState)) CableConnected = Model?.CableConnected.RemoteState ?? false;
	}

	protected virtual void ModelCurrentGatewayOnPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(RemoteComponent<IPAddress>.RemoteState)) Gateway = Model?.CurrentGateway.RemoteState ?? IPAddress.Any;
	}

	protected virtual void ModelCurrentIpOnPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(RemoteComponent<IPAddress>.RemoteState)) IpAddress = Model?.CurrentIp?.RemoteState ?? IPAddress.Any;
	}

	protected virtual void ModelCurrentModeOnPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(RemoteComponent<NetworkRouting>.RemoteState)) NetworkMode = Model?.CurrentMode?.RemoteState ?? default;
	}

	protected virtual void ModelCurrentSubnetOnPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(RemoteComponent<IPAddress>.RemoteState)) SubnetMask = Model?.CurrentSubnet.RemoteState ?? IPAddress.Any;
	}
	
	protected override void DisposeComponents()
	{
		var model = Model;
		if (model is not null)
		{
            // Detaches exactly the handlers attached in OnModelAssigned, before the base disposal
            // runs.
            model.CurrentIp.PropertyChanged -= ModelCurrentIpOnPropertyChanged;
            model.CurrentMode.PropertyChanged -= ModelCurrentModeOnPropertyChanged;
            model.CurrentSubnet.PropertyChanged -= ModelCurrentSubnetOnPropertyChanged;
            model.CurrentGateway.PropertyChanged -= ModelCurrentGatewayOnPropertyChanged;
            model.CableConnected.PropertyChanged -= ModelCableConnectedOnPropertyChanged;
		}
        
        base.DisposeComponents();
	}

	protected override void OnModelAssigned()
	{
		var model = Model;
		if (model is not null)
		{
            model.CurrentIp.PropertyChanged += ModelCurrentIpOnPropertyChanged;
			model.CurrentMode.PropertyChanged += ModelCurrentModeOnPropertyChanged;
			model.CurrentSubnet.PropertyChanged += ModelCurrentSubnetOnPropertyChanged;
			model.CurrentGateway.PropertyChanged += ModelCurrentGatewayOnPropertyChanged;
			model.CableConnected.PropertyChanged += ModelCableConnectedOnPropertyChanged;
		}

		// AlignValues runs after subscribing, so a remote change that arrives in between is still
		// picked up; because it is virtual, a subclass override runs here too.
		AlignValues();
		base.OnModelAssigned();
	}
	
	public virtual void AlignValues()
	{
		var model = Model;
		if (model is not null)
		{
			IpAddress = model.CurrentIp.RemoteState ?? IPAddress.Any;
			SubnetMask = model.CurrentSubnet.RemoteState ?? IPAddress.Any;
			Gateway = model.CurrentGateway.RemoteState ?? IPAddress.Any;
			NetworkMode = model.CurrentMode.RemoteState;
			CableConnected = model.CableConnected.RemoteState;
		}

		// Also cleared here because ApplySettings calls AlignValues at its end; the finally block
		// there clears it again on every exit.
		IsApplyingChanges = false;
	}

    public void CancelEdit()
    {
        // Leaving edit mode and then reloading the remote values discards whatever the user typed.
        Editable = false;    
        AlignValues();
    }

    public void ConfirmEdit()
    {
        Editable = false;
        // ApplySettings blocks with Thread.Sleep for seconds to minutes, so it runs on a task and
        // ConfirmEdit returns at once.
        Task.Factory.StartNew(ApplySettings);
    }

    public void Edit()
    {
        Editable = true;
    }

    protected abstract Command GetApplyCommand();

    private void ApplySettings()
    {
        IsApplyingChanges = true;
        
        try
		{
            // Only a VersoEntity root can take the command; any other root returns early, and the
            // finally block still clears IsApplyingChanges.
            if (Model.RootElement() is not VersoEntity entity) return;
            
			var command = GetApplyCommand();
	        entity.InvokeCommandSynchronous(command, out var response);

	        // A null response means no reply came back, so no reconnect is attempted.
	        if (response is null) return;
	        // The link id is captured before the entity is removed, because it is the key used to
	        // find the device again.
	        var linkId = entity.LinkId;
            entity.IsBusy = true;
            
            //Computing offline time
	        var offlineTime = (entity.Model is IProvideMinimumRebootOfflineTime provideMinimum ? provideMinimum.MinimumRebootOfflineTime : 7500) / 2;
	        // The offline time is half the model's minimum reboot offline time, or half of 7500
	        // when the model does not provide one, which gives 3750 ms slept before and again
	        // after removing the remote entity.
	        Thread.Sleep(offlineTime);
	        var host = IoC.Get<IAudioPluginHost>();
	        host.AudioSystem.CommunicationManager.RemoveRemoteEntity(linkId, false);
	        Thread.Sleep(offlineTime);
	        
	        // Up to 150 polls two seconds apart, so at least 300 seconds of waiting before giving
	        // up; each miss triggers a fresh discovery.
	        var counter = 150;
            
	        do
	        {
		        Thread.Sleep(2000);
                var remoteEntity = host.AudioSystem.CommunicationManager.RemoteEntities.FirstOrDefault(r => r.UniqueId == linkId);
		        if (remoteEntity is not null)
		        {
			        entity.IsBusy = false;
			        // Once the device reappears under the same unique id, the busy flag is cleared
			        // and the entity is relinked.
			        host.AudioSystem.Link(entity, linkId);
			        break;
		        }

		        counter--;
		        host.AudioSystem.CommunicationManager.Discovery();
	        } while (counter > 0);

            // Counter reaches zero only when every poll missed, because a successful break leaves
            // it positive; IsBusy is then reset so the entity is not left busy.
            if (counter <= 0) entity.IsBusy = false;

	        AlignValues();
			
        }
		catch (Exception ex)
		{
			// Exceptions are logged, not rethrown, since nothing awaits the task started in
			// ConfirmEdit.
			ex.LogAsError();
		}
		finally
		{
			IsApplyingChanges = false;
		}
    }
}
