/*
 * Extends the Ethernet editor for the cloud interface with primary and secondary DNS servers, an
 * NTP value, a cloud-connected flag and a toggle for an extra settings panel. It hooks these
 * remote components alongside the base ones and builds a networking command that includes them.
 * Its AlignValues override copies the extra values and then defers to the base for the shared
 * ones, and the base calls it once all subscriptions are made.
 */
using System.ComponentModel;
using System.Net;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Verso.Commands;
using DalroVio.Audio.Models.PhysicalControls.Blocks.VersoNetworkConfig;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Network.Abstraction;

namespace DalroVio.Audio.Models.PhysicalControls.UI.ViewModels;

public class VersoCloudEthernetViewModel : BaseVersoEthernetViewModel<CloudEthernet>
{
    /// <summary>
    /// Pure UI state, changed only by ToggleAdvancedSettings and never read from the model.
    /// </summary>
    private bool m_additionalSettingsExpanded;
    private bool m_cloudConnected;
    private string m_ntp;
    private IPAddress m_primaryDns;
    private IPAddress m_secondaryDns;

    public bool AdditionalSettingsExpanded
    {
        get => m_additionalSettingsExpanded;
        private set
        {
            if (value == m_additionalSettingsExpanded) return;
            m_additionalSettingsExpanded = value;
            OnPropertyChanged();
        }
    }

    public bool CloudConnected
    {
        get => m_cloudConnected;
        // Private setter: the flag only follows the model's remote state and is never edited.
        private set
        {
            if (value == m_cloudConnected) return;
            m_cloudConnected = value;
            OnPropertyChanged();
        }
    }

    public string Ntp
    {
        get => m_ntp;
        set
        {
            if (Equals(value, m_ntp)) return;
            m_ntp = value;
            OnPropertyChanged();
        }
    }

    public IPAddress PrimaryDns
    {
        get => m_primaryDns;
        set
        {
            if (Equals(value, m_primaryDns)) return;
            m_primaryDns = value;
            OnPropertyChanged();
        }
    }

    public IPAddress SecondaryDns
    {
        get => m_secondaryDns;
        set
        {
            if (Equals(value, m_secondaryDns)) return;
            m_secondaryDns = value;
            OnPropertyChanged();
        }
    }
    
    protected virtual void ModelCloudConnectedOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(RemoteComponent<bool>.RemoteState)) CloudConnected = Model?.CloudConnected.RemoteState ?? false;
    }

    protected virtual void ModelNtpOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // NTP has no fallback, so a missing model or a null remote state leaves Ntp null.
        if (e.PropertyName == nameof(RemoteComponent<string>.RemoteState)) Ntp = Model?.NTP.RemoteState;
    }

    protected virtual void ModelPrimaryDnsOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(RemoteComponent<IPAddress>.RemoteState)) PrimaryDns = Model?.PrimaryDns.RemoteState ?? IPAddress.Any;
    }

    protected virtual void ModelSecondaryDnsOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(RemoteComponent<IPAddress>.RemoteState)) SecondaryDns = Model?.SecondaryDns.RemoteState ?? IPAddress.Any;
    }
    
    protected override void DisposeComponents()
    {
        var model = Model;
        if (model is not null)
        {
            // Detaches only the cloud-specific handlers; base.DisposeComponents removes the shared
            // ones.
            model.PrimaryDns.PropertyChanged -= ModelPrimaryDnsOnPropertyChanged;
            model.SecondaryDns.PropertyChanged -= ModelSecondaryDnsOnPropertyChanged;
            model.NTP.PropertyChanged -= ModelNtpOnPropertyChanged;
            model.CloudConnected.PropertyChanged -= ModelCloudConnectedOnPropertyChanged;
        }
        
        base.DisposeComponents();
    }

    protected override Command GetApplyCommand()
    {
        var mode = NetworkMode;
        // Address, mask and gateway are sent only in Manual mode; any other routing mode sends
        // null for all three.
        var ip = mode == NetworkRouting.Manual ? IpAddress : null;
        var subnet = mode == NetworkRouting.Manual ? SubnetMask : null;
        var gateway = mode == NetworkRouting.Manual ? Gateway : null;
        // PrimaryDns goes to the constructor and again as the first entry of DnsServers, with
        // SecondaryDns second; an unset server arrives from AlignValues as IPAddress.Any.
        var settings = new NetInterfaceSettings(mode, ip, subnet, gateway, PrimaryDns)
        {
            DnsServers = new[] { PrimaryDns, SecondaryDns }
        };
        // The settings go in the command's second argument and Ntp in the third, with the first
        // left null, unlike VersoEthernetViewModel, which fills only the first.
        var command = new SetNetworkingConfigurationCommand(null, settings, Ntp);

        return command;
    }

    protected override void OnModelAssigned()
    {
        var model = Model;
        if (model is not null)
        {
            model.PrimaryDns.PropertyChanged += ModelPrimaryDnsOnPropertyChanged;
            model.SecondaryDns.PropertyChanged += ModelSecondaryDnsOnPropertyChanged;
            model.NTP.PropertyChanged += ModelNtpOnPropertyChanged;
            model.CloudConnected.PropertyChanged += ModelCloudConnectedOnPropertyChanged;
        }
        // The cloud handlers are attached before this call, because base.OnModelAssigned invokes
        // the virtual AlignValues and so this class's override.
        base.OnModelAssigned();
    }

    public override void AlignValues()
    {
        var model = Model;
        if (model is not null)
        {
            PrimaryDns = model.PrimaryDns.RemoteState ?? IPAddress.Any;
            SecondaryDns = model.SecondaryDns.RemoteState ?? IPAddress.Any;
            Ntp = model.NTP.RemoteState;
            CloudConnected = model.CloudConnected.RemoteState;
        }
        
        // Cloud values are copied first, then base.AlignValues fills the shared fields and clears
        // IsApplyingChanges, so CancelEdit and ApplySettings refresh DNS and NTP as well.
        base.AlignValues();
    }

    public void ToggleAdvancedSettings()
    {
        AdditionalSettingsExpanded = !AdditionalSettingsExpanded;
    }
}
