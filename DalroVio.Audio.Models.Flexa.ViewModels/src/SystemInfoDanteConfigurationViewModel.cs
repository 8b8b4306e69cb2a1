/*
 * Keeps an editable copy of a device's network audio settings: name, sample rate, latency, AES67
 * flag, DanteConfig mode, PTP domain, priorities and slave-only, and transmit disable. Each value
 * mirrors the RemoteState of a model component. OnModelAssigned builds the latency choices and
 * capability flags, subscribes to every component and to the link state, then loads the values and
 * starts a background refresh. Each Current* setter recomputes Changed and IsValidConfiguration by
 * comparing the edit with the remote state. ApplyDeviceConfiguration asks for confirmation where
 * needed, applies on a locked background task and re-reads the device; DisposeComponents removes
 * the handlers and stops the IP polling loop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Interfaces;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Utilities;
using DalroVio.Audio.Common.Localization;


namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// Binds to a DanteConfiguration block model; the view edits the Current* properties and calls
    /// the public methods, and nothing reaches the device until ApplyDeviceConfiguration runs.
    /// </summary>
    public class SystemInfoDanteConfigurationViewModel : BaseBlockViewModel<DanteConfiguration>
    {
        #region Private Fields

        /// <summary>
        /// Serializes apply actions in ExecuteApplyActionAsynch; it is separate from
        /// m_refreshLocker, so an apply and a refresh can run at the same time but two applies
        /// cannot.
        /// </summary>
        private readonly object m_applyLocker = new object();
        /// <summary>
        /// Serializes refresh actions in ExecuteRefreshActionAsync, so overlapping refresh requests
        /// run one after another on the thread pool.
        /// </summary>
        private readonly object m_refreshLocker = new object();

        /// <summary>
        /// Backing field for Changed; only UpdateIsValidConfiguration writes it through the
        /// property.
        /// </summary>
        private bool m_changed;

        /// <summary>
        /// The m_current* fields below are the edit buffer; a remote report for a field overwrites
        /// any unsaved edit of that field, and ReloadDeviceConfiguration overwrites all of them.
        /// </summary>
        private bool m_currentAes67Status;

        private DanteConfig m_currentConfiguration;

        private bool m_currentDisableTx;

        private int m_currentLatency;

        private string m_currentName;

        private int m_currentPtpDomain;

        private int m_currentPtpPriority1;

        private int m_currentPtpPriority2;

        private bool m_currentPtpSlaveOnly;

        private int m_currentSampleRate;

        private bool m_isApplying;
        
        /// <summary>
        /// Set and cleared by the start and end callbacks that ApplyDeviceConfiguration passes to
        /// NetworkApplyHelper.ApplyDanteSettings.
        /// </summary>
        private bool m_isBusy;

        private bool m_isOnline;

        private bool m_isRefreshing;

        private bool m_isValidConfiguration;

        /// <summary>
        /// False while the reported Dante0 address is IPAddress.Any; the polling loop started in
        /// Ip_PropertyChanged keeps running while this stays false.
        /// </summary>
        private bool m_isValidDante0Ip;

        /// <summary>
        /// Sorted latency choices offered to the view; it may hold one extra value that the device
        /// reported but that is not in the supported set (see m_unsupportedLatency).
        /// </summary>
        private List<int> m_latencySource;

        /// <summary>
        /// Non-null while an IP polling loop may be running; it is cancelled and disposed on every
        /// new IP report and in DisposeComponents.
        /// </summary>
        private CancellationTokenSource m_refreshDante0IpCancellationToken;

        private bool m_showAES67Warning;

        private bool m_supportsDisableTx;

        private bool m_supportsPtpSlaveOnly;

        /// <summary>
        /// The latency that ensureCurrentLatencyIsSelectable added to LatencySource only because
        /// the device reported it; null when the list holds only supported values.
        /// </summary>
        private int? m_unsupportedLatency;

        #endregion Private Fields

        #region Public Constructors

        public SystemInfoDanteConfigurationViewModel()
        {
            // Created here so OnModelAssigned can Clear and AddRange on it without a null check.
            this.m_latencySource = new List<int>();
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// True when at least one edited value differs from the model's remote state; the view can
        /// use it to enable applying.
        /// </summary>
        public bool Changed
        {
            get
            {
                return this.m_changed;
            }
            private set
            {
                if (this.m_changed == value)
                {
                    return;
                }

                this.m_changed = value;

                this.OnPropertyChanged("Changed");
            }
        }

        public bool CurrentAes67Status
        {
            get
            {
                return this.m_currentAes67Status;
            }
            set
            {
                if (this.m_currentAes67Status == value)
                {
                    return;
                }

                // Turning AES67 on while the device still reports it off raises the warning; the
                // view then resolves it with ApplyAES67Activation or UndoAES67Activation.
                if (value && !this.Model.CurrentAes67Status.RemoteState)
                {
                    this.ShowAes67Warning = true;
                }

                this.m_currentAes67Status = value;

                this.OnPropertyChanged("CurrentAes67Status");

                // Like every other Current* setter here, it revalidates after the change so
                // Changed and IsValidConfiguration follow the latest edit.
                this.UpdateIsValidConfiguration();
            }
        }

        public DanteConfig CurrentConfiguration
        {
            get
            {
                return this.m_currentConfiguration;
            }
            set
            {
                if (this.m_currentConfiguration == value)
                {
                    return;
                }

                this.m_currentConfiguration = value;

                this.OnPropertyChanged("CurrentConfiguration");

                this.UpdateIsValidConfiguration();
            }
        }

        public bool CurrentDisableTx
        {
            get
            {
                return this.m_currentDisableTx;
            }
            set
            {
                if (this.m_currentDisableTx.Equals(value))
                {
                    return;
                }

                this.m_currentDisableTx = value;

                this.OnPropertyChanged("CurrentDisableTx");

                this.UpdateIsValidConfiguration();
            }
        }

        public int CurrentLatency
        {
            get
            {
                return this.m_currentLatency;
            }
            set
            {
                if (this.m_currentLatency.Equals(value))
                {
                    return;
                }

                this.m_currentLatency = value;

                this.OnPropertyChanged("CurrentLatency");

                this.UpdateIsValidConfiguration();
            }
        }

        public string CurrentName
        {
            get
            {
                return this.m_currentName;
            }
            set
            {
                if (this.m_currentName == value)
                {
                    return;
                }

                this.m_currentName = value;

                this.OnPropertyChanged("CurrentName");

                this.UpdateIsValidConfiguration();
            }
        }

        public int CurrentPtpDomain
        {
            get
            {
                return this.m_currentPtpDomain;
            }
            set
            {
                if (this.m_currentPtpDomain.Equals(value))
                {
                    return;
                }

                this.m_currentPtpDomain = value;

                this.OnPropertyChanged("CurrentPtpDomain");

                this.UpdateIsValidConfiguration();
            }
        }

        public int CurrentPtpPriority1
        {
            get
            {
                return this.m_currentPtpPriority1;
            }
            set
            {
                if (this.m_currentPtpPriority1.Equals(value))
                {
                    return;
                }

                this.m_currentPtpPriority1 = value;

                this.OnPropertyChanged("CurrentPtpPriority1");

                this.UpdateIsValidConfiguration();
            }
        }

        public int CurrentPtpPriority2
        {
            get
            {
                return this.m_currentPtpPriority2;
            }
            set
            {
                if (this.m_currentPtpPriority2.Equals(value))
                {
                    return;
                }

                this.m_currentPtpPriority2 = value;

                this.OnPropertyChanged("CurrentPtpPriority2");

                this.UpdateIsValidConfiguration();
            }
        }

        public bool CurrentPtpSlaveOnly
        {
            get
            {
                return m_currentPtpSlaveOnly;
            }
            set
            {
                if (this.m_currentPtpSlaveOnly.Equals(value))
                {
                    return;
                }

                this.m_currentPtpSlaveOnly = value;

                this.OnPropertyChanged("CurrentPtpSlaveOnly");

                this.UpdateIsValidConfiguration();
            }
        }

        public int CurrentSampleRate
        {
            get
            {
                return this.m_currentSampleRate;
            }
            set
            {
                if (this.m_currentSampleRate == value)
                {
                    return;
                }

                this.m_currentSampleRate = value;

                this.OnPropertyChanged("CurrentSampleRate");

                this.UpdateIsValidConfiguration();
            }
        }

        /// <summary>
        /// Assigned only in OnModelAssigned, from whether the root model implements
        /// IHideDanteConfigSection, and raises no change notification of its own.
        /// </summary>
        public bool HideConfigs { get; private set; }

        public bool IsApplying
        {
            get
            {
                return this.m_isApplying;
            }
            private set
            {
                if (this.m_isApplying == value)
                {
                    return;

                }
                this.m_isApplying = value;

                this.OnPropertyChanged("IsApplying");
            }
        }

        /// <summary>
        /// Has a public setter, unlike the other state flags, and is toggled by the apply callbacks
        /// while NetworkApplyHelper works.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return m_isBusy;
            }
            set
            {
                if (m_isBusy == value)
                {
                    return;
                }

                m_isBusy = value;

                OnPropertyChanged("IsBusy");
            }
        }

        public bool IsOnline
        {
            get
            {
                return this.m_isOnline;
            }
            private set
            {
                if (this.m_isOnline == value)
                {
                    return;

                }
                this.m_isOnline = value;

                this.OnPropertyChanged("IsOnline");
            }
        }

        public bool IsRefreshing
        {
            get
            {
                return this.m_isRefreshing;
            }
            private set
            {
                if (this.m_isRefreshing == value)
                {
                    return;
                }

                this.m_isRefreshing = value;

                this.OnPropertyChanged("IsRefreshing");
            }
        }

        /// <summary>
        /// Result of the rules in UpdateIsValidConfiguration; it is computed separately from
        /// Changed, so a configuration can be valid and unchanged, or changed and invalid.
        /// </summary>
        public bool IsValidConfiguration
        {
            get
            {
                return this.m_isValidConfiguration;
            }
            private set
            {
                if (this.m_isValidConfiguration == value)
                {
                    return;
                }

                this.m_isValidConfiguration = value;

                this.OnPropertyChanged("IsValidConfiguration");
            }
        }

        public List<int> LatencySource
        {
            get
            {
                return this.m_latencySource;
            }
            set
            {
                // Compares by reference, so ensureCurrentLatencyIsSelectable assigns a new list to
                // get a notification, while OnModelAssigned edits the existing list in place and
                // raises LatencySource itself.
                if (this.m_latencySource == value)
                {
                    return;
                }

                this.m_latencySource = value;

                this.OnPropertyChanged("LatencySource");
            }
        }

        public bool ShowAes67Warning
        {
            get
            {
                return this.m_showAES67Warning;
            }
            private set
            {
                if (this.m_showAES67Warning == value)
                {
                    return;
                }

                this.m_showAES67Warning = value;

                this.OnPropertyChanged("ShowAes67Warning");
            }
        }

        /// <summary>
        /// Copied from ISupportDanteSettings; set to false for models that only implement
        /// ISupportAES67Settings, and left false when the model implements neither.
        /// </summary>
        public bool SupportsAes67Enable { get; private set; }

        public bool SupportsDisableTx
        {
            get
            {
                return this.m_supportsDisableTx;
            }
            private set
            {
                if (this.m_supportsDisableTx == value)
                {
                    return;
                }

                this.m_supportsDisableTx = value;

                this.OnPropertyChanged("SupportsDisableTx");
            }

        }

        /// <summary>
        /// Becomes true only when the root model implements ISupportAES67Settings but not
        /// ISupportDanteSettings.
        /// </summary>
        public bool SupportsPtpDomain { get; private set; }

        public bool SupportsPtpSlaveOnly
        {
            get
            {
                return this.m_supportsPtpSlaveOnly;
            }
            private set
            {
                if (this.m_supportsPtpSlaveOnly == value)
                {
                    return;
                }

                this.m_supportsPtpSlaveOnly = value;

                this.OnPropertyChanged("SupportsPtpSlaveOnly");
            }
        }

        #endregion Public Properties

        #region Private Methods

        private void Configuration_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Each *_PropertyChanged handler reacts only to RemoteState changes of its own
            // component and copies the new remote value into the edit buffer.
            if (e.PropertyName == nameof(this.Model.Configuration.RemoteState))
            {
                this.CurrentConfiguration = this.Model.Configuration.RemoteState;

                // Called explicitly because the setter returns early when the user had already
                // typed the value the device now reports; Changed must still drop back to false in
                // that case.
                this.UpdateIsValidConfiguration();
            }
        }

        private void CurrentAes67Status_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.Model.CurrentAes67Status.RemoteState))
            {
                this.CurrentAes67Status = this.Model.CurrentAes67Status.RemoteState;

                this.UpdateIsValidConfiguration();
            }
        }

        private void CurrentDisableTx_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A change in Restricted only updates the capability flag and returns; with a null
            // Model, the comparison with false makes SupportsDisableTx false.
            if (e.PropertyName == nameof(this.Model.CurrentDisableTx.Restricted))
            {
                this.SupportsDisableTx = this.Model?.CurrentDisableTx.Restricted == false;

                return;
            }

            if (e.PropertyName == nameof(this.Model.CurrentDisableTx.RemoteState))
            {
                // The component is cast to RemoteComponent<bool> to read its bool RemoteState.
                this.CurrentDisableTx = ((RemoteComponent<bool>)this.Model.CurrentDisableTx).RemoteState;

                this.UpdateIsValidConfiguration();
            }
        }

        private void CurrentSampleRate_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.Model.CurrentSampleRate.RemoteState))
            {
                this.CurrentSampleRate = this.Model.CurrentSampleRate.RemoteState;

                this.UpdateIsValidConfiguration();
            }
        }

        private void Ip_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.Model.NetworkConfiguration.Dante0.CurrentIp.RemoteState))
            {
                // The cast assumes the component raises the typed
                // PropertyChangedEventArgs<IPAddress> carrying the new address.
                var ev = (PropertyChangedEventArgs<IPAddress>)e;
                this.m_isValidDante0Ip = !ev.NewValue.Equals(IPAddress.Any);
                // Any earlier polling loop is stopped on each report, so at most one source is
                // live when a new loop starts.
                if (m_refreshDante0IpCancellationToken != null)
                {
                    m_refreshDante0IpCancellationToken.Cancel();
                    m_refreshDante0IpCancellationToken.Dispose();
                }
                // With a usable address there is nothing to poll, so the field is cleared so that
                // disposal has nothing left to cancel.
                if (m_isValidDante0Ip)
                {
                    m_refreshDante0IpCancellationToken = null;
                    return;
                }
                m_refreshDante0IpCancellationToken = new CancellationTokenSource();

                // Polls about once a second, sending a network status query and a DanteIp info
                // query and ignoring their results. The loop ends when cancellation is requested
                // or m_isValidDante0Ip turns true, which happens only when this handler sees a
                // later report with a real address.
                Task.Factory.StartNew(async () =>
                {
                    do
                    {
                        if (m_refreshDante0IpCancellationToken.IsCancellationRequested)
                        {
                            break;
                        }
                        _ = Model.InvokeCommandSynchronous(new GetNetworkStatusCommand(), out Operation operation);
                        _ = Model.InvokeCommandSynchronous(new GetDanteInfoCommand(DanteParams.DanteIp), out operation);
                        await Task.Delay(1000);
                    } while (m_isValidDante0Ip == false);
                }, m_refreshDante0IpCancellationToken.Token);
            }
        }

        private void Latency_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.Model.Latency.RemoteState))
            {
                this.CurrentLatency = this.Model.Latency.RemoteState;

                // The reported latency may be outside the supported list, so it is inserted into
                // or removed from LatencySource as needed for the view to display it.
                ensureCurrentLatencyIsSelectable();

                this.UpdateIsValidConfiguration();
            }
        }

        private void Name_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.Model.Name.RemoteState))
            {
                this.CurrentName = this.Model.Name.RemoteState;

                this.UpdateIsValidConfiguration();
            }
        }

        private void PtpDomain_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.Model.PtpDomain.RemoteState))
            {
                this.CurrentPtpDomain = this.Model.PtpDomain.RemoteState;

                this.UpdateIsValidConfiguration();
            }
        }

        private void PtpPriority1_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.Model.PtpPriority1.RemoteState))
            {
                this.CurrentPtpPriority1 = this.Model.PtpPriority1.RemoteState;

                this.UpdateIsValidConfiguration();
            }
        }

        private void PtpPriority2_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.Model.PtpPriority2.RemoteState))
            {
                this.CurrentPtpPriority2 = this.Model.PtpPriority2.RemoteState;

                this.UpdateIsValidConfiguration();
            }
        }

        private void PtpSlaveOnly_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.Model.PtpSlaveOnly.Restricted))
            {
                // Same pattern as CurrentDisableTx_PropertyChanged: Restricted changes only update
                // SupportsPtpSlaveOnly, and a null Model yields false.
                this.SupportsPtpSlaveOnly = this.Model?.PtpSlaveOnly.Restricted == false;

                return;
            }

            if (e.PropertyName == nameof(this.Model.PtpSlaveOnly.RemoteState))
            {
                this.CurrentPtpSlaveOnly = ((RemoteComponent<bool>)this.Model.PtpSlaveOnly).RemoteState;

                this.UpdateIsValidConfiguration();
            }
        }

        private void RemoteableEntity_LinkStateChanged(object sender, LinkStateChangedEventArgs e)
        {
            // IsOnline is true only for LinkState.Linked; any other link state counts as offline.
            this.IsOnline = e.Entity.LinkState == LinkState.Linked;
        }

        //AES67
        private void ensureCurrentLatencyIsSelectable()
        {
            // Nothing to do before the remote latency is valid, or when the reported value is
            // already the one inserted earlier. For example, with choices [1000, 2000, 5000] and
            // m_unsupportedLatency 3000, another report of 3000 returns here.
            var canUpdateLatencyOptions = this.Model?.Latency.IsRemoteStateValid == true &&
                m_unsupportedLatency != this.CurrentLatency;

            if (!canUpdateLatencyOptions)
            {
                return;
            }

            var latencySource = this.LatencySource;

            // An empty list means the model offered no latencies, so no value is inserted.
            if (latencySource.Count == 0)
            {
                return;
            }

            // The common case: the list holds only supported values and already contains the
            // reported latency.
            if (this.m_unsupportedLatency == null &&
                latencySource.Contains(this.CurrentLatency))
            {
                return;
            }

            // Works on a copy so that assigning it to LatencySource raises a notification.
            // Example: with [1000, 2000, 5000], a report of 3000 adds and sorts it to give [1000,
            // 2000, 3000, 5000] and records 3000; a later report of 2000 removes 3000, clears the
            // record and leaves [1000, 2000, 5000].
            var list = new List<int>(latencySource);

            if (this.m_unsupportedLatency != null)
            {
                list.Remove(m_unsupportedLatency.Value);

                m_unsupportedLatency = null;
            }

            if (!list.Contains(this.CurrentLatency))
            {
                list.Add(this.CurrentLatency);

                list.Sort();

                m_unsupportedLatency = this.CurrentLatency;
            }

            this.LatencySource = list;
        }

        private void showDanteUpdateErrMsg()
        {
            // Builds a localized message and caption and shows a modal OK error box through the
            // IoC window manager with no owner.
            string content = LocalizationManager.GetResource<string>(TextKeysFlexa.DanteUpdateFailed);
            string caption = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error);
            IoC.Get<IWindowManagerEx>().ShowMessageBox(null, content, caption,
                                                    MessageBoxButton.OK,
                                                    MessageBoxImage.Error,
                                                    MessageBoxResult.OK);
        }

        #endregion Private Methods

        #region Protected Methods

        protected override void DisposeComponents()
        {
            // Undoes exactly the subscriptions made in OnModelAssigned, so the model and root
            // entity no longer call into this disposed view model.
            var model = this.Model;
            if (model != null)
            {
                model.Configuration.PropertyChanged -= this.Configuration_PropertyChanged;
                model.CurrentAes67Status.PropertyChanged -= this.CurrentAes67Status_PropertyChanged;
                model.Name.PropertyChanged -= this.Name_PropertyChanged;
                model.CurrentSampleRate.PropertyChanged -= this.CurrentSampleRate_PropertyChanged;
                model.Latency.PropertyChanged -= this.Latency_PropertyChanged;
                model.NetworkConfiguration.Dante0.CurrentIp.PropertyChanged -= Ip_PropertyChanged;
                model.PtpDomain.PropertyChanged -= this.PtpDomain_PropertyChanged;
                model.PtpPriority1.PropertyChanged -= this.PtpPriority1_PropertyChanged;
                model.PtpPriority2.PropertyChanged -= this.PtpPriority2_PropertyChanged;
                model.PtpSlaveOnly.PropertyChanged -= this.PtpSlaveOnly_PropertyChanged;
                model.CurrentDisableTx.PropertyChanged -= this.CurrentDisableTx_PropertyChanged;
            }

            var remoteable = this.RootEntity as IRemoteableEntity;

            if (remoteable != null)
            {
                remoteable.LinkStateChanged -= this.RemoteableEntity_LinkStateChanged;
            }
            // Stops a running IP polling loop; the token source is disposed but the field is not
            // cleared.
            if (m_refreshDante0IpCancellationToken != null)
            {
                m_refreshDante0IpCancellationToken.Cancel();
                m_refreshDante0IpCancellationToken.Dispose();
            }
            base.DisposeComponents();
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            var model = this.Model;

            if (model == null)
            {
                return;
            }

            // Resets the choices and the inserted-latency record so values from a previously
            // assigned model do not carry over.
            LatencySource.Clear();

            m_unsupportedLatency = null;

            // ISupportDanteSettings takes precedence; ISupportAES67Settings is only consulted when
            // the root model lacks it, and only that path enables the PTP domain.
            var supportsDanteRoute = this.RootEntity.Model as ISupportDanteSettings;

            if (supportsDanteRoute != null)
            {
                SupportsAes67Enable = supportsDanteRoute.SupportsAes67Enable;

                LatencySource.AddRange(supportsDanteRoute.GetDanteLatencies());
            }
            else
            {
                var aes67Settings = this.RootEntity.Model as ISupportAES67Settings;
                if (aes67Settings != null)
                {
                    SupportsAes67Enable = false;

                    SupportsPtpDomain = true;

                    LatencySource.AddRange(aes67Settings.GetAES67Latencies());
                }
            }

            // We use the restricted states to determine whether a feature is supported,
            // to later reuse it for presenting the UI.
            SupportsDisableTx = !model.CurrentDisableTx.Restricted;
            // Restricted components are treated as unsupported; ApplyDeviceConfiguration and
            // RefreshDanteConfigurations read these flags.
            SupportsPtpSlaveOnly = !model.PtpSlaveOnly.Restricted;

            // Sorted so the choices appear in ascending order, matching the sort after insertion
            // in ensureCurrentLatencyIsSelectable.
            LatencySource.Sort();

            // Raised by hand because the list was modified in place, and the setter's reference
            // check would not notify.
            OnPropertyChanged("LatencySource");

            this.HideConfigs = this.RootEntity.Model is IHideDanteConfigSection;

            // Each handler is removed before it is added, so assigning the model again does not
            // subscribe twice.
            model.Configuration.PropertyChanged -= this.Configuration_PropertyChanged;
            model.Configuration.PropertyChanged += this.Configuration_PropertyChanged;

            model.CurrentAes67Status.PropertyChanged -= this.CurrentAes67Status_PropertyChanged;
            model.CurrentAes67Status.PropertyChanged += this.CurrentAes67Status_PropertyChanged;

            model.NetworkConfiguration.Dante0.CurrentIp.PropertyChanged -= Ip_PropertyChanged;
            model.NetworkConfiguration.Dante0.CurrentIp.PropertyChanged += Ip_PropertyChanged;

            model.Name.PropertyChanged -= this.Name_PropertyChanged;
            model.Name.PropertyChanged += this.Name_PropertyChanged;

            model.CurrentSampleRate.PropertyChanged -= this.CurrentSampleRate_PropertyChanged;
            model.CurrentSampleRate.PropertyChanged += this.CurrentSampleRate_PropertyChanged;

            model.Latency.PropertyChanged -= this.Latency_PropertyChanged;
            model.Latency.PropertyChanged += this.Latency_PropertyChanged;

            model.PtpDomain.PropertyChanged -= this.PtpDomain_PropertyChanged;
            model.PtpDomain.PropertyChanged += this.PtpDomain_PropertyChanged;

            model.PtpPriority1.PropertyChanged -= this.PtpPriority1_PropertyChanged;
            model.PtpPriority1.PropertyChanged += this.PtpPriority1_PropertyChanged;

            model.PtpPriority2.PropertyChanged -= this.PtpPriority2_PropertyChanged;
            model.PtpPriority2.PropertyChanged += this.PtpPriority2_PropertyChanged;

            model.PtpSlaveOnly.PropertyChanged -= this.PtpSlaveOnly_PropertyChanged;
            model.PtpSlaveOnly.PropertyChanged += this.PtpSlaveOnly_PropertyChanged;

            model.CurrentDisableTx.PropertyChanged -= this.CurrentDisableTx_PropertyChanged;
            model.CurrentDisableTx.PropertyChanged += this.CurrentDisableTx_PropertyChanged;

            var remoteable = this.RootEntity as IRemoteableEntity;

            if (remoteable != null)
            {
                remoteable.LinkStateChanged -= this.RemoteableEntity_LinkStateChanged;
                remoteable.LinkStateChanged += this.RemoteableEntity_LinkStateChanged;

                // The event reports only later changes, so the current link state is read once
                // here.
                this.IsOnline = remoteable.LinkState == LinkState.Linked;
            }
            this.ReloadDeviceConfiguration();

            // Needed because ReloadDeviceConfiguration's setters skip values equal to the field
            // defaults (0, false, null), which would otherwise leave IsValidConfiguration
            // uncomputed.
            this.UpdateIsValidConfiguration();

            // Shows the cached remote values at once, then queries the device in the background;
            // RefreshAll does nothing if the root is not a linked Flexa.
            this.RefreshAll();
        }
        #endregion Protected Methods

        #region Public Methods

        //AES67
        public void ApplyAES67Activation()
        {
            // Adjusts only the edit buffer to settings that pass the AES67 rule in
            // UpdateIsValidConfiguration, which requires 48000 when AES67 is on; the device is not
            // contacted until ApplyDeviceConfiguration.
            this.CurrentSampleRate = 48000;

            this.CurrentLatency = 2000;

            this.ShowAes67Warning = false;
        }

        public void ApplyDeviceConfiguration()
        {
            // Snapshots Model so the background action keeps using the same instance even if the
            // property changes meanwhile.
            var model = this.Model;

            if (model == null)
            {
                return;
            }

            // Captures the edits on the calling thread. PtpSlaveOnly and DisableTx are passed as
            // null, rather than the buffered value, when the device does not support them.
            var settings = new NetworkApplyHelper.DanteSettings
            {
                SampleRate = this.CurrentSampleRate,
                Latency = this.CurrentLatency,
                Aes67Enable = this.CurrentAes67Status,
                Configuration = this.CurrentConfiguration,
                Name = this.CurrentName,
                PtpDomain = this.CurrentPtpDomain,
                PtpPriority1 = this.CurrentPtpPriority1,
                PtpPriority2 = this.CurrentPtpPriority2,
                PtpSlaveOnly = this.SupportsPtpSlaveOnly ? CurrentPtpSlaveOnly : (bool?)null,
                DisableTx = this.SupportsDisableTx ? CurrentDisableTx : (bool?)null
            };

            // A rename asks for confirmation only for models implementing ISupportDanteRoute or
            // ISupportAes67Route; for the others it proceeds as if Yes had been chosen.
            if (settings.Name != model.Name.RemoteState)
            {
                MessageBoxResult result;
                if (model.RootEntity.Model is ISupportDanteRoute || model.RootEntity.Model is ISupportAes67Route)
                {
                    result = IoC.Get<ShowMessageBox>().Invoke(LocalizationManager.GetResource<string>(TextKeysFlexa.MESSAGEDESCRIPTION_RenamingDante),
                                                               LocalizationManager.GetResource<string>(TextKeysFlexa.MESSAGETITLE_PROCEED),
                                                               MessageBoxButton.YesNo,
                                                               MessageBoxImage.Information,
                                                               MessageBoxResult.Yes);
                }
                else
                {
                    result = MessageBoxResult.Yes;
                }
                if (result != MessageBoxResult.Yes)
                {
                    return;
                }
            }

            // Any PTP domain change asks for confirmation, and any answer other than Yes aborts
            // the whole apply, including the other edited values.
            if (settings.PtpDomain != model.PtpDomain.RemoteState)
            { 
                var result = IoC.Get<ShowMessageBox>().Invoke(TextKeysFlexa.ChangePTPMessage.GetString(),
                                                              TextKeysFlexa.ChangePTPTitle.GetString(),
                                                              MessageBoxButton.YesNo,
                                                              MessageBoxImage.Information,
                                                              MessageBoxResult.Yes);

                if (result != MessageBoxResult.Yes)
                {
                    return;
                }
            }

            // The apply runs on the thread pool under m_applyLocker; after the helper returns, it
            // waits four seconds, then queues RefreshDanteConfigurations, which runs as a separate
            // locked refresh.
            ExecuteApplyActionAsynch(() =>

            {
                NetworkApplyHelper.ApplyDanteSettings(model, settings, () =>
                {
                    IsBusy = true;
                }, () =>
                {
                    IsBusy = false;
                });

                Thread.Sleep(4000);
                this.RefreshDanteConfigurations();
            });
        }

        public void ExecuteApplyActionAsynch(Action action)
        {
            // The action runs on a thread-pool task, and IsApplying is reset in the finally block
            // even if the action throws.
            Task.Factory.StartNew(() =>
            {
                lock (this.m_applyLocker)
                {
                    this.IsApplying = true;

                    try
                    {
                        action.Invoke();
                    }
                    finally
                    {
                        this.IsApplying = false;
                    }
                }
            });
        }

        public void ExecuteRefreshActionAsync(Action action)
        {
            // Refreshes are skipped silently unless the root entity is a Flexa that reports
            // IsLinked.
            var rootEntity = this.RootEntity as Flexa;

            if (rootEntity == null || rootEntity.IsLinked == false)
            {
                return;
            }

            Task.Factory.StartNew(() =>
            {
                lock (this.m_refreshLocker)
                {
                    this.IsRefreshing = true;

                    try
                    {
                        action.Invoke();
                    }
                    finally
                    {
                        this.IsRefreshing = false;
                    }
                }
            });
        }

        public void OpenFirmwareUpdateBrowser()
        {
            // Hands a fixed firmware download page address to LinkOpener.TryOpenLink.
            LinkOpener.TryOpenLink("https://www.vendor.example/download/firmware/");
        }

        public void RefreshAll()
        {
            var model = this.Model;

            if (model == null)
            {
                return;
            }

            // A full refresh: the firmware list, the network status and an unfiltered
            // GetDanteInfoCommand, followed by ReloadDeviceConfiguration, which replaces every
            // unsaved edit with the remote values.
            this.ExecuteRefreshActionAsync(() =>
            {
                model.RefreshDanteAvailableFirmwares();

                _ = model.InvokeCommandSynchronous(new GetNetworkStatusCommand(), out _);
                _ = model.InvokeCommandSynchronous(new GetDanteInfoCommand(), out _);

                this.ReloadDeviceConfiguration();
            });
        }

        public void RefreshDanteConfigurations()
        {
            var model = this.Model;

            if (model == null)
            {
                return;
            }

            this.ExecuteRefreshActionAsync(() =>
            {
                model.RefreshDanteAvailableFirmwares();

                // A narrower query than RefreshAll: the four base parameters, plus Aes67Enable for
                // ISupportAes67Source models, plus TxDisable and PtpSlaveOnly when the capability
                // flags allow them.
                var danteParams = DanteParams.SampleRate |
                                  DanteParams.Latency |
                                  DanteParams.ConnectMode |
                                  DanteParams.DeviceName;

                if (model.RootEntity.Model is ISupportAes67Source)
                {
                    danteParams |= DanteParams.Aes67Enable;
                }

                if (SupportsDisableTx)
                {
                    danteParams |= DanteParams.TxDisable;
                }

                if (SupportsPtpSlaveOnly)
                {
                    danteParams |= DanteParams.PtpSlaveOnly;
                }

                _ = model.InvokeCommandSynchronous(new GetDanteInfoCommand(danteParams), out _);

                this.ReloadDeviceConfiguration();
            });
        }

        /// <summary>
        /// Replaces every edit with the model's current remote state; the view's pending changes
        /// are discarded.
        /// </summary>
        public void ReloadDeviceConfiguration()
        {
            var model = this.Model;

            if (model == null)
            {
                return;
            }

            // Each assignment goes through a setter that revalidates, so Changed ends false once
            // all ten values match the remote state.
            this.CurrentName = model.Name.RemoteState;

            this.CurrentAes67Status = model.CurrentAes67Status.RemoteState;

            this.CurrentLatency = model.Latency.RemoteState;

            this.CurrentSampleRate = model.CurrentSampleRate.RemoteState;

            this.CurrentConfiguration = model.Configuration.RemoteState;

            this.CurrentPtpDomain = model.PtpDomain.RemoteState;

            this.CurrentPtpPriority1 = model.PtpPriority1.RemoteState;

            this.CurrentPtpPriority2 = model.PtpPriority2.RemoteState;

            this.CurrentPtpSlaveOnly = ((RemoteComponent<bool>)model.PtpSlaveOnly).RemoteState;

            this.CurrentDisableTx = ((RemoteComponent<bool>)model.CurrentDisableTx).RemoteState;

            // Cleared after the status is assigned; the setter raises the warning only when the
            // value differs from the remote state, so a warning from an earlier edit would
            // otherwise stay visible.
            this.ShowAes67Warning = false;

            // Runs last, so the latency reconciliation sees the freshly loaded CurrentLatency.
            ensureCurrentLatencyIsSelectable();
        }

        //AES67
        public void UndoAES67Activation()
        {
            // Reverts only the AES67 toggle to off and hides the warning; sample rate and latency
            // edits are kept.
            this.CurrentAes67Status = false;

            this.ShowAes67Warning = false;
        }

        public void UpdateIsValidConfiguration()
        {
            // Computed before the validity checks, so the early returns below do not leave Changed
            // stale; it covers the same ten values that ReloadDeviceConfiguration loads.
            this.Changed = this.CurrentName != this.Model.Name.RemoteState ||
                this.CurrentSampleRate != this.Model.CurrentSampleRate.RemoteState ||
                this.CurrentLatency != this.Model.Latency.RemoteState ||
                this.CurrentAes67Status != this.Model.CurrentAes67Status.RemoteState ||
                this.CurrentConfiguration != this.Model.Configuration.RemoteState ||
                this.CurrentPtpDomain != this.Model.PtpDomain.RemoteState ||
                this.CurrentPtpPriority1 != this.Model.PtpPriority1.RemoteState ||
                this.CurrentPtpPriority2 != this.Model.PtpPriority2.RemoteState ||
                this.CurrentPtpSlaveOnly != ((RemoteComponent<bool>)this.Model.PtpSlaveOnly).RemoteState ||
                (this.CurrentDisableTx != ((RemoteComponent<bool>)this.Model.CurrentDisableTx).RemoteState);


            // The name must not be blank or start or end with a hyphen: "Stage-Left" passes, while
            // "-Stage", "Stage-" and "   " fail.
            if (string.IsNullOrWhiteSpace(this.CurrentName) ||
                this.CurrentName.EndsWith('-') ||
                this.CurrentName.StartsWith('-'))
            {
                IsValidConfiguration = false;

                return;
            }

            //AES67
            if (this.CurrentAes67Status && this.CurrentSampleRate != 48000)
            {
                IsValidConfiguration = false;

                return;
            }

            var model = this.Model;

            // When the firmware action is not restricted and the mode is
            // ControlNetworkAndFulldanteRedundantLinkMode, only 48000 or 44100 is accepted; 96000
            // in that mode is invalid.
            if (model != null &&
                model.GetAvailableFirmwareAction.Restricted == false &&
                CurrentConfiguration == DanteConfig.ControlNetworkAndFulldanteRedundantLinkMode &&
                CurrentSampleRate != 48000 && CurrentSampleRate != 44100)
            {
                IsValidConfiguration = false;

                return;
            }

            IsValidConfiguration = true;
        }
        #endregion Public Methods
    }
}
