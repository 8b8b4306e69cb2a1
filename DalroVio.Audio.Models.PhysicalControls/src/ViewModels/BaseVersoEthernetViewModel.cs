/*
 * Holds an editable copy of one Ethernet interface's IP address, subnet mask, gateway, routing
 * mode and cable state, mirrored from the model's remote components, and sends edits to the
 * device. When a model is assigned, the view model subscribes to each component's change events
 * and copies the current values in. DisposeComponents removes those same handlers. Edit,
 * CancelEdit and ConfirmEdit drive the Editable flag. ConfirmEdit sends the subclass's command on
 * a background task, drops and rediscovers the device link, and then realigns the values.
 * Subclasses supply the command through GetApplyCommand and can extend AlignValues and the
 * subscriptions.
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
using DalroVio.Network;
using DalroVio.Network.Abstraction;

namespace DalroVio.Audio.Models.PhysicalControls.ViewModels
{
    /// <summary>
    /// Subclasses choose the concrete interface model through T and build the apply command from
    /// the current property values.
    /// </summary>
    public abstract class BaseVersoEthernetViewModel<T> : BaseViewModel<T>
        where T : Ethernet
    {
        private bool m_cable;
        private bool m_editable;
        private IPAddress m_gateway;
        private IPAddress m_ip;
        private bool m_isApplyingChanges;
        private NetworkRouting m_networkMode;
        private IPAddress m_subnet;

        /// <summary>
        /// Called on the background task in ConfirmEdit, after the root entity check. The returned
        /// command is sent to the root entity and waited on.
        /// </summary>
        protected abstract Command GetApplyCommand();

        /// <summary>
        /// Gets a value indicating whether cable connected.
        /// </summary>
        public bool CableConnected
        {
            get { return m_cable; }
            protected set
            {
                if (value == m_cable)
                {
                    return;
                }

                m_cable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether editable.
        /// </summary>
        public bool Editable
        {
            get { return m_editable; }
            protected set
            {
                if (value == m_editable)
                {
                    return;
                }

                m_editable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the gateway.
        /// </summary>
        public IPAddress? Gateway
        {
            get { return m_gateway; }
            set
            {
                // The static Equals compares addresses by value and accepts nulls, so assigning an
                // equal address, or null over null, raises no notification.
                if (Equals(value, m_gateway))
                {
                    return;
                }

                m_gateway = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        public IPAddress? IpAddress
        {
            get { return m_ip; }
            set
            {
                if (Equals(value, m_ip))
                {
                    return;
                }

                m_ip = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether is running a command.
        /// </summary>
        public bool IsApplyingChanges
        {
            get { return m_isApplyingChanges; }
            private set
            {
                if (value == m_isApplyingChanges)
                {
                    return;
                }

                m_isApplyingChanges = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the network mode.
        /// </summary>
        public NetworkRouting NetworkMode
        {
            get { return m_networkMode; }
            set
            {
                if (value == m_networkMode)
                {
                    return;
                }

                m_networkMode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the subnet mask.
        /// </summary>
        public IPAddress? SubnetMask
        {
            get { return m_subnet; }
            set
            {
                if (Equals(value, m_subnet))
                {
                    return;
                }

                m_subnet = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each model handler reacts only to RemoteState changes of its own component and ignores
        /// other property names. When the model or state is null it falls back to a neutral value:
        /// false, IPAddress.Any or the enum default.
        /// </summary>
        protected virtual void ModelCableConnectedOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteComponent<bool>.RemoteState))
            {
                CableConnected = Model?.CableConnected.RemoteState ?? false;
            }
        }

        protected virtual void ModelCurrentGatewayOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteComponent<IPAddress>.RemoteState))
            {
                Gateway = Model?.CurrentGateway.RemoteState ?? IPAddress.Any;
            }
        }

        protected virtual void ModelCurrentIpOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteComponent<IPAddress>.RemoteState))
            {
                IpAddress = Model?.CurrentIp?.RemoteState ?? IPAddress.Any;
            }
        }

        protected virtual void ModelCurrentModeOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteComponent<string>.RemoteState))
            {
                NetworkMode = Model?.CurrentMode?.RemoteState ?? default;
            }
        }

        protected virtual void ModelCurrentSubnetOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteComponent<IPAddress>.RemoteState))
            {
                SubnetMask = Model?.CurrentSubnet.RemoteState ?? IPAddress.Any;
            }
        }

        /// <summary>
        /// Unhooks exactly the five handlers added in OnModelAssigned, before base disposal, so the
        /// remote components no longer hold callbacks into this view model.
        /// </summary>
        protected override void DisposeComponents()
        {
            var model = Model;
            if (model != null)
            {
                model.CurrentIp.PropertyChanged -= ModelCurrentIpOnPropertyChanged;
                model.CurrentMode.PropertyChanged -= ModelCurrentModeOnPropertyChanged;
                model.CurrentSubnet.PropertyChanged -= ModelCurrentSubnetOnPropertyChanged;
                model.CurrentGateway.PropertyChanged -= ModelCurrentGatewayOnPropertyChanged;
                model.CableConnected.PropertyChanged -= ModelCableConnectedOnPropertyChanged;
            }

            base.DisposeComponents();
        }

        /// <summary>
        /// Subscribes first and then aligns, so a change arriving between the two is either caught
        /// by a handler or overwritten by the fresh read. AlignValues is virtual, so a subclass
        /// override runs here as well.
        /// </summary>
        protected override void OnModelAssigned()
        {
            var model = Model;
            if (model != null)
            {
                model.CurrentIp.PropertyChanged += ModelCurrentIpOnPropertyChanged;
                model.CurrentMode.PropertyChanged += ModelCurrentModeOnPropertyChanged;
                model.CurrentSubnet.PropertyChanged += ModelCurrentSubnetOnPropertyChanged;
                model.CurrentGateway.PropertyChanged += ModelCurrentGatewayOnPropertyChanged;
                model.CableConnected.PropertyChanged += ModelCableConnectedOnPropertyChanged;
            }

            AlignValues();
            base.OnModelAssigned();
        }

        /// <summary>
        /// Copies every remote value into the editable properties, discarding local edits, and
        /// clears IsApplyingChanges. Null addresses become IPAddress.Any. With no model, only the
        /// flag is cleared.
        /// </summary>
        public virtual void AlignValues()
        {
            var model = Model;
            if (model != null)
            {
                IpAddress = model.CurrentIp.RemoteState ?? IPAddress.Any;
                SubnetMask = model.CurrentSubnet.RemoteState ?? IPAddress.Any;
                Gateway = model.CurrentGateway.RemoteState ?? IPAddress.Any;
                NetworkMode = model.CurrentMode.RemoteState;
                CableConnected = model.CableConnected.RemoteState;
            }

            IsApplyingChanges = false;
        }

        /// <summary>
        /// Leaves edit mode and restores the model's values over anything typed.
        /// </summary>
        public void CancelEdit()
        {
            Editable = false;
            AlignValues();
        }

        /// <summary>
        /// Returns at once. The apply runs on a task started by Task.Factory.StartNew, so the
        /// property changes inside it are raised from that task rather than from the caller.
        /// </summary>
        public void ConfirmEdit()
        {
            Editable = false;

            Task.Factory.StartNew(
                () =>
                {
                    IsApplyingChanges = true;
                    try
                    {
                        // Model is assumed non-null here. If the root element is not a
                        // VersoEntity, nothing is sent, and finally still clears
                        // IsApplyingChanges.
                        if (Model!.RootElement() is not VersoEntity rootEntity)
                        {
                            return;
                        }

                        var cmd = GetApplyCommand();
                        rootEntity.InvokeCommandSynchronous(cmd, out var op, 10000);
                        // When no operation is returned, the reconnect steps and the final
                        // AlignValues are skipped.
                        if (op == null)
                        {
                            return;
                        }

                        // The link id is saved before the remote entity is removed, so the same
                        // device can be found and relinked after it returns.
                        var linkId = rootEntity.LinkId;
                        rootEntity.IsBusy = true;

                        // Half of the model's minimum reboot offline time, or half of 7500 when
                        // the model provides none. That gives 3750 ms before removing the remote
                        // entity and 3750 ms after it, 7500 ms in total.
                        var modelWait = ((rootEntity.Model as IProvideMinimumRebootOfflineTime)?.MinimumRebootOfflineTime ?? 7500) / 2;
                        Thread.Sleep(modelWait);
                        var host = IoC.Get<IAudioPluginHost>();
                        host.AudioSystem.CommunicationManager.RemoveRemoteEntity(linkId, false);
                        Thread.Sleep(modelWait);

                        // Polls up to 150 times and sleeps 2000 ms before each check, so this wait
                        // lasts at most about 300 seconds after the offline delay. Discovery is
                        // requested only after a poll that misses.
                        var maxTries = 150;
                        do
                        {
                            Thread.Sleep(2000);
                            if (host.AudioSystem.CommunicationManager.RemoteEntities
                                .FirstOrDefault(r => r.UniqueId == linkId) != null)
                            {
                                // When an entity reappears under the saved id, it is relinked to
                                // the same root entity and the busy flag is cleared.
                                rootEntity.IsBusy = false;
                                host.AudioSystem.Link(rootEntity, linkId);
                                break;
                            }

                            maxTries--;
                            host.AudioSystem.CommunicationManager.Discovery();
                        } while (maxTries > 0);

                        // maxTries reaches 0 only when every poll missed. The busy flag is then
                        // cleared without relinking.
                        if (maxTries <= 0)
                        {
                            rootEntity.IsBusy = false;
                        }

                        // Reached both after relinking and after giving up, so the properties show
                        // whatever the model holds at that point.
                        AlignValues();
                    }
                    catch (Exception e)
                    {
                        // Exceptions are logged and not rethrown, because nothing awaits this
                        // task.
                        e.LogAsError();
                    }
                    finally
                    {
                        IsApplyingChanges = false;
                    }
                });
        }

        /// <summary>
        /// Only enables editing; property values are not refreshed here.
        /// </summary>
        public void Edit()
        {
            Editable = true;
        }
    }
}
