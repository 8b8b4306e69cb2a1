/*
 * Extends the Ethernet editing view model with the cloud interface's primary and secondary DNS
 * servers, NTP setting and cloud connection state, kept in step with the model in the same way as
 * the base address fields. OnModelAssigned adds four more subscriptions and then defers to the
 * base. The base's AlignValues call reaches this class's override, so the DNS, NTP and cloud
 * values load before the base fields. DisposeComponents unhooks the same four handlers.
 * GetApplyCommand packs the edited values into a networking command, with the settings as its
 * second argument and the NTP value as its third.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Verso.Commands;
using DalroVio.Audio.Models.PhysicalControls.Blocks.VersoNetworkConfig;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Abstraction;

namespace DalroVio.Audio.Models.PhysicalControls.ViewModels
{
    public class VersoCloudEthernetViewModel : BaseVersoEthernetViewModel<CloudEthernet>
    {
        private bool m_additionalSettingsExpanded;
        private bool m_cloudConnected;
        private string? m_ntp;
        private IPAddress? m_primaryDns;
        private IPAddress? m_secondaryDns;

        /// <summary>
        /// Gets a value indicating whether additional settings expanded.
        /// </summary>
        public bool AdditionalSettingsExpanded
        {
            get { return m_additionalSettingsExpanded; }
            // Changed only through ToggleAdvancedSettings.
            private set
            {
                if (value == m_additionalSettingsExpanded)
                {
                    return;
                }

                m_additionalSettingsExpanded = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether cloud connected.
        /// </summary>
        public bool CloudConnected
        {
            get { return m_cloudConnected; }
            private set
            {
                if (value == m_cloudConnected)
                {
                    return;
                }

                m_cloudConnected = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the ntp.
        /// </summary>
        public string? Ntp
        {
            get { return m_ntp; }
            set
            {
                // The static Equals compares strings by content, so reassigning the same text
                // raises nothing.
                if (Equals(value, m_ntp))
                {
                    return;
                }

                m_ntp = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the primary.
        /// </summary>
        public IPAddress? PrimaryDns
        {
            get { return m_primaryDns; }
            set
            {
                if (Equals(value, m_primaryDns))
                {
                    return;
                }

                m_primaryDns = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the secondary.
        /// </summary>
        public IPAddress? SecondaryDns
        {
            get { return m_secondaryDns; }
            set
            {
                if (Equals(value, m_secondaryDns))
                {
                    return;
                }

                m_secondaryDns = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The cloud-specific handlers follow the base pattern: they react only to RemoteState and
        /// fall back when the model is missing. The NTP handler converts with ToString and may
        /// leave the value null.
        /// </summary>
        protected virtual void ModelCloudConnectedOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteComponent<bool>.RemoteState))
            {
                CloudConnected = Model?.CloudConnected.RemoteState ?? false;
            }
        }

        protected virtual void ModelNtpOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteComponent<string>.RemoteState))
            {
                Ntp = Model?.NTP.RemoteState?.ToString();
            }
        }

        protected virtual void ModelPrimaryDnsOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteComponent<IPAddress>.RemoteState))
            {
                PrimaryDns = Model?.PrimaryDns.RemoteState ?? IPAddress.Any;
            }
        }

        protected virtual void ModelSecondaryDnsOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteComponent<IPAddress>.RemoteState))
            {
                SecondaryDns = Model?.SecondaryDns.RemoteState ?? IPAddress.Any;
            }
        }

        protected override void DisposeComponents()
        {
            var model = Model;
            if (model != null)
            {
                model.PrimaryDns.PropertyChanged -= ModelPrimaryDnsOnPropertyChanged;
                model.SecondaryDns.PropertyChanged -= ModelSecondaryDnsOnPropertyChanged;
                model.NTP.PropertyChanged -= ModelNtpOnPropertyChanged;
                model.CloudConnected.PropertyChanged -= ModelCloudConnectedOnPropertyChanged;
            }

            base.DisposeComponents();
        }

        /// <summary>
        /// Address, mask and gateway are sent only in static mode; in any other mode they are null.
        /// For example, with NetworkMode Static all three edited values go out, while in another
        /// mode only the mode, DNS servers and NTP value do.
        /// </summary>
        protected override Command GetApplyCommand()
        {
            var mode = NetworkMode;
            var ip = mode == NetworkRouting.Static ? IpAddress : null;
            var subnet = mode == NetworkRouting.Static ? SubnetMask : null;
            var gateway = mode == NetworkRouting.Static ? Gateway : null;

            // PrimaryDns goes to the constructor and again as the first entry of DnsServers,
            // followed by SecondaryDns. Either entry can be null, because both properties are
            // nullable and publicly settable.
            var cloudSettings =
                new NetInterfaceSettings(
                    mode,
                    ip,
                    subnet,
                    gateway,
                    PrimaryDns)
                {
                    DnsServers = new List<IPAddress> { PrimaryDns, SecondaryDns }
                };

            // The first argument is null here, while VersoEthernetViewModel puts its settings in
            // that position.
            return new SetNetworkingConfigurationCommand(null, cloudSettings, Ntp);
        }

        /// <summary>
        /// Subscribes before the base call, so the base's AlignValues, dispatched to the override
        /// below, reads these values with the handlers already in place.
        /// </summary>
        protected override void OnModelAssigned()
        {
            var model = Model;
            if (model != null)
            {
                model.PrimaryDns.PropertyChanged += ModelPrimaryDnsOnPropertyChanged;
                model.SecondaryDns.PropertyChanged += ModelSecondaryDnsOnPropertyChanged;
                model.NTP.PropertyChanged += ModelNtpOnPropertyChanged;
                model.CloudConnected.PropertyChanged += ModelCloudConnectedOnPropertyChanged;
            }

            base.OnModelAssigned();
        }

        /// <summary>
        /// Loads the cloud values first and then the base fields; the base call also clears
        /// IsApplyingChanges. Missing DNS entries become IPAddress.Any, while the NTP value is
        /// copied as is.
        /// </summary>
        public override void AlignValues()
        {
            var model = Model;
            if (model != null)
            {
                PrimaryDns = model.PrimaryDns.RemoteState ?? IPAddress.Any;
                SecondaryDns = model.SecondaryDns.RemoteState ?? IPAddress.Any;
                Ntp = model.NTP.RemoteState;
                CloudConnected = model.CloudConnected.RemoteState;
            }

            base.AlignValues();
        }

        /// <summary>
        /// Flips the expander state, and each call raises one change notification.
        /// </summary>
        public void ToggleAdvancedSettings()
        {
            AdditionalSettingsExpanded = !AdditionalSettingsExpanded;
        }
    }
}
