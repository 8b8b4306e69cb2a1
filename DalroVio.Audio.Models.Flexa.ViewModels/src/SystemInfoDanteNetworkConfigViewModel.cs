/*
 * Edits a device's Dante network settings: a port mode and, for two interfaces, the IP, netmask
 * and routing. The nested DanteNetworkConfig holds editable copies of one interface's remote
 * values. OnModelAssigned builds both copies and subscribes to their HasChanges and to the port
 * configuration's RemoteState, so HasChanges is recomputed whenever an edit or a device value
 * moves. ApplyNetworkSettings runs on a background task under a lock and sends either a port-mode
 * change with reboot or a network configuration command. waitRebootDanteInfo then polls the device
 * and overwrites the edits with what it reports, and DisposeManagedResources removes every
 * subscription.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Caliburn.Micro;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.MVVM.Windows;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using System.Net;
using System.Threading.Tasks;
using System.Threading;


namespace DalroVio.Audio.Models.Flexa.ViewModels

{
    /// <summary>
    /// Screen view model over a DanteConfiguration model; all state comes from the model's
    /// NetworkConfiguration.
    /// </summary>
    public class SystemInfoDanteNetworkConfigViewModel : BaseLocalizableScreenViewModel<DanteConfiguration>

    {

        #region Constants

        #endregion

        #region Public Properties

        /// <summary>
        /// Editable copy of NetworkConfiguration.Dante0, created in OnModelAssigned; it stays null
        /// until a non-null model is assigned.
        /// </summary>
        public DanteNetworkConfig Dante0
        {
            get;
            private set;
        }

        /// <summary>
        /// Copy of the second interface; ApplyNetworkSettings sends it only when the current port
        /// mode's name is "Redundant".
        /// </summary>
        public DanteNetworkConfig Dante1
        {
            get;
            private set;
        }

        /// <summary>
        /// Port mode chosen in the UI, used as a key into AvailabePortConfigurations.RemoteState;
        /// comparing it with the device's RemoteState drives both HasChanges and which command
        /// ApplyNetworkSettings sends.
        /// </summary>
        public int DesiredPortMode
        {
            get
            {
                return m_desiredPortMode;
            }

            set
            {
                if (m_desiredPortMode == value)
                {
                    return;
                }

                m_desiredPortMode = value;

                NotifyOfPropertyChange(() => DesiredPortMode);
                // Recomputed here so that picking a different mode, or picking the device's mode
                // again, updates HasChanges at once.
                UpdateHasChanges();
            }
        }

        /// <summary>
        /// True when DesiredPortMode differs from the device or either interface copy has edits;
        /// only UpdateHasChanges sets it.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                return m_hasChanges;
            }

            private set
            {
                if (m_hasChanges == value)
                {
                    return;
                }

                m_hasChanges = value;
                NotifyOfPropertyChange(() => HasChanges);
            }
        }

        /// <summary>
        /// True while ExecuteApplyActionAsynch is running an action; it is set from a worker
        /// thread.
        /// </summary>
        public bool IsApplying

        {

            get

            {

                return m_isApplying;

            }



            set

            {

                if (m_isApplying == value)

                {

                    return;

                }



                m_isApplying = value;

                NotifyOfPropertyChange(() => IsApplying);

            }

        }



        /// <summary>
        /// True while waitRebootDanteInfo is polling the device after an apply; it is set from a
        /// background task.
        /// </summary>
        public bool IsBusy

        {

            get { return m_isBusy; }

            set

            {

                if (m_isBusy == value)

                {

                    return;

                }

                m_isBusy = value;

                NotifyOfPropertyChange(() => IsBusy);

            }

        }
        #endregion

        #region EventHandlers

        /// <summary>
        /// When the device reports a new port mode, any pending mode edit is dropped and the
        /// desired mode follows the device.
        /// </summary>
        private void CurrentPortConfiguration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "RemoteState")
            {
                return;
            }

            var model = Model;

            if (model == null)
            {
                return;
            }

            DesiredPortMode = model.NetworkConfiguration.CurrentPortConfiguration.RemoteState;
            // Needed when the desired mode already equals the new remote value, because the setter
            // then returns early and would skip the recompute.
            UpdateHasChanges();
        }

        /// <summary>
        /// Relays an interface copy's HasChanges change so the screen-level flag stays in sync.
        /// </summary>
        private void DanteInterface_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasChanges")
            {
                UpdateHasChanges();
            }
        }
        #endregion

        #region Private vars

        private int m_desiredPortMode;
        private bool m_hasChanges;
        private bool m_isApplying;
        private bool m_isBusy;

        /// <summary>
        /// Serializes apply actions: a second apply started while one runs waits on this lock
        /// inside its own task.
        /// </summary>
        private readonly object m_applyLocker = new object();

        #endregion

        #region Private Methods



        /// <summary>
        /// Starts a task and returns at once. After a 5 s wait it makes up to eight rounds, each a
        /// 5 s sleep plus a Dante port query with a 5 s timeout, and stops at the first success. It
        /// then fetches network status and management info and refreshes the edits.
        /// </summary>
        private void waitRebootDanteInfo()

        {

            // Captured once so the background task keeps using this model even if Model changes
            // later.
            var dc = Model;

            if (dc == null)

            {

                return;

            }



            // gets if root model is isRemoteable

            var isRe = dc.RootEntity as IRemoteableEntity;



            Task.Factory.StartNew(() =>

            {

                // The task sets the flag itself, so IsBusy changes are raised off the UI thread.
                IsBusy = true;

                // wait for connection nodes to reboot

                Thread.Sleep(5000);

                Operation op;



                //try to check for network info up to 40 seconds

                for (var i = 0; i < 8; i++)

                {

                    // If isRemoteable is true: then connection is ok, if is false then try to sched for network services



                    if ((isRe != null) && (!isRe.IsLinkActive))

                    {

                        // Discovery runs only when the root entity is remoteable and its link is
                        // down. If the root is not an IRemoteableEntity, isRe is null and
                        // discovery never runs.
                        var commManager = IoC.Get<CommunicationManager>();

                        commManager.Discovery();

                    }



                    Thread.Sleep(5000);



                    dc.InvokeCommandSynchronous(new GetDanteInfoCommand(DanteParams.Port), out op, 5000);



                    // The operation is cast to GetDanteInfoOperation. If all eight rounds fail,
                    // the loop ends and the steps below still run.
                    if ((op != null) && (((GetDanteInfoOperation)(op)).Succeded))

                    {

                        break;

                    }

                }



                // Each request below waits up to 10 s, and both run whether or not the polling
                // loop succeeded.
                dc.InvokeCommandSynchronous(new GetNetworkStatusCommand(), out op, 10000);

                // get dante info (needed for primary and redundant managment port info update)

                dc.InvokeCommandSynchronous(new GetDanteInfoCommand(DanteParams.Management0 | DanteParams.Management1), out op, 10000);



                // Replaces any UI edits with the values the device now reports.
                RefreshCurrentSettings();



                IsBusy = false;

            });

        }




        /// <summary>
        /// The handlers are detached before the copies are disposed. Each copy in turn detaches
        /// from its DanteNetInterface.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            var model = Model;

            if (model != null)
            {
                model.NetworkConfiguration.CurrentPortConfiguration.PropertyChanged -= CurrentPortConfiguration_PropertyChanged;
            }

            Dante0.PropertyChanged -= DanteInterface_PropertyChanged;
            Dante1.PropertyChanged -= DanteInterface_PropertyChanged;
            Dante0.Dispose();
            Dante1.Dispose();

            base.DisposeManagedResources();
        }

        /// <summary>
        /// The copies are created and subscribed before DesiredPortMode is set, because its setter
        /// calls UpdateHasChanges, which reads Dante0.HasChanges and Dante1.HasChanges.
        /// </summary>
        protected override void OnModelAssigned()
        {
            var model = Model;

            if (model == null)
            {
                return;
            }

            Dante0 = new DanteNetworkConfig(model.NetworkConfiguration.Dante0);
            Dante1 = new DanteNetworkConfig(model.NetworkConfiguration.Dante1);
            Dante0.PropertyChanged += DanteInterface_PropertyChanged;
            Dante1.PropertyChanged += DanteInterface_PropertyChanged;

            DesiredPortMode = model.NetworkConfiguration.CurrentPortConfiguration.RemoteState;
            model.NetworkConfiguration.CurrentPortConfiguration.PropertyChanged += CurrentPortConfiguration_PropertyChanged;

            // Covers the case where DesiredPortMode already held the device value and its setter
            // skipped the recompute.
            UpdateHasChanges();
        }

        #endregion

        #region Public methods
        /// <summary>
        /// A port-mode change takes priority. When DesiredPortMode differs from the device, only
        /// SetDanteInfoCommand with Reboot is sent, and IP edits are not sent in that apply.
        /// IPAddress.Parse throws on malformed text; ExecuteApplyActionAsynch catches the error and
        /// shows it in a message box.
        /// </summary>
        public void ApplyNetworkSettings()
        {
            var model = Model;

            if (model == null)
            {
                return;
            }

            ExecuteApplyActionAsynch(() =>
            {
                Command aa;
                if (DesiredPortMode != model.NetworkConfiguration.CurrentPortConfiguration.RemoteState)
                {
                    aa = new SetDanteInfoCommand { Port = DesiredPortMode, Reboot = true };

                }
                else
                {
                    var ip0 = IPAddress.Parse(this.Dante0.CurrentIp);
                    var nm0 = IPAddress.Parse(this.Dante0.CurrentNetMask);
                    var set0 = new SetDanteNetworkConfigCommand.DanteNetworkSettings(Dante0.CurrentNetworkRouting, ip0, nm0);
                    // The second interface is included only when the current mode's key is found
                    // and named "Redundant". Otherwise SetDanteNetworkConfigCommand gets null for
                    // it.
                    if (model.NetworkConfiguration.AvailabePortConfigurations.RemoteState.TryGetValue(model.NetworkConfiguration.CurrentPortConfiguration.RemoteState, out var s)
                    && s == "Redundant")
                    {

                        var ip1 = IPAddress.Parse(this.Dante1.CurrentIp);
                        var nm1 = IPAddress.Parse(this.Dante1.CurrentNetMask);
                        var set1 = new SetDanteNetworkConfigCommand.DanteNetworkSettings(Dante1.CurrentNetworkRouting, ip1, nm1);

                        aa = new SetDanteNetworkConfigCommand(set0, set1);
                    }
                    else
                    {
                        aa = new SetDanteNetworkConfigCommand(set0, null);
                    }
                }

                Operation op;
                // This waits up to 10 s for the command. waitRebootDanteInfo then starts without
                // looking at op.
                model.InvokeCommandSynchronous(aa, out op, 10000);
                waitRebootDanteInfo();
            });
        }



        /// <summary>
        /// Does nothing when the screen is not active.
        /// </summary>
        public void Close()

        {

            if (!IsActive)

            {

                return;

            }



            TryClose();

        }



        /// <summary>
        /// Runs the action on a task under m_applyLocker. IsApplying is true for the duration and
        /// is reset in finally even when the action throws.
        /// </summary>
        public void ExecuteApplyActionAsynch(Action action)
        {

            Task.Factory.StartNew(() =>

            {

                lock (m_applyLocker)

                {

                    IsApplying = true;



                    try

                    {

                        action();

                    }

                    catch (Exception ex)

                    {

                        // MessageBox is marshalled to the UI thread because the exception is
                        // caught on a worker thread.
                        Execute.OnUIThread(() => System.Windows.MessageBox.Show(ex.Message));

                    }

                    finally

                    {

                        IsApplying = false;

                    }

                }

            });



        }

        /// <summary>
        /// Discards all edits by recopying both interfaces from the device; DesiredPortMode falls
        /// back to 0 when Model is null.
        /// </summary>
        public void RefreshCurrentSettings()

        {

            Dante0.RefreshCurrentSettings();

            Dante1.RefreshCurrentSettings();



            DesiredPortMode = Model?.NetworkConfiguration.CurrentPortConfiguration.RemoteState ?? 0;
        }

        /// <summary>
        /// For example, a desired mode of 1 against a remote mode of 0 gives true whatever the
        /// interface copies hold. With equal modes, the result depends only on Dante0.HasChanges or
        /// Dante1.HasChanges.
        /// </summary>
        public void UpdateHasChanges()
        {
            var hasChanges = false;
            var dc = Model;
            if (dc != null)
            {
                hasChanges |= DesiredPortMode != dc.NetworkConfiguration.CurrentPortConfiguration.RemoteState;

            }

            HasChanges = hasChanges || Dante0.HasChanges || Dante1.HasChanges;
        }
        #endregion



        #region subclasses


        /// <summary>
        /// Holds string copies of one DanteNetInterface's remote IP and netmask, plus its routing.
        /// HasChanges is true while any copy differs from the remote value.
        /// </summary>
        public class DanteNetworkConfig : DisposablePropertyChangedBase

        {

            #region Constants



            #endregion



            #region Public Properties



            public string CurrentIp

            {

                get

                {

                    return m_currentIp;

                }



                set

                {

                    if (Equals(m_currentIp, value))

                    {

                        return;

                    }



                    m_currentIp = value;

                    OnPropertyChanged("CurrentIp");

                    UpdateHasChanges();

                }

            }



            public string CurrentNetMask

            {

                get

                {

                    return m_currentNetMask;

                }



                set

                {

                    if (Equals(m_currentNetMask, value))

                    {

                        return;

                    }



                    m_currentNetMask = value;

                    OnPropertyChanged("CurrentNetMask");

                    UpdateHasChanges();

                }

            }

            public NetworkRouting CurrentNetworkRouting
            {
                get
                {
                    return m_currentNetworkRouting;
                }

                set
                {
                    if (m_currentNetworkRouting == value)
                    {
                        return;
                    }

                    m_currentNetworkRouting = value;
                    OnPropertyChanged("CurrentNetworkRouting");

                    UpdateHasChanges();
                }
            }

            /// <summary>
            /// Set only by UpdateHasChanges; the owning view model listens for this property name.
            /// </summary>
            public bool HasChanges
            {
                get
                {
                    return m_hasChanges;
                }

                private set
                {
                    if (Equals(m_hasChanges, value))
                    {
                        return;
                    }

                    m_hasChanges = value;
                    OnPropertyChanged("HasChanges");
                }
            }



            #endregion

            #region Private vars
            /// <summary>
            /// Not owned: disposal only removes this wrapper's handlers from it.
            /// </summary>
            private readonly DanteNetInterface m_configuration;
            private string m_currentIp;
            private string m_currentNetMask;

            private NetworkRouting m_currentNetworkRouting;
            private bool m_hasChanges;

            #endregion

            #region Constructor / Destructors



            /// <summary>
            /// Subscribes to RemoteState changes of the three remote properties, then copies their
            /// current values. Once all three are copied, HasChanges is false.
            /// </summary>
            public DanteNetworkConfig(DanteNetInterface configuration)
            {
                m_configuration = configuration;

                m_configuration.AddressingMode.PropertyChanged -= addressingModeOnPropertyChanged;
                m_configuration.AddressingMode.PropertyChanged += addressingModeOnPropertyChanged;

                m_configuration.CurrentIp.PropertyChanged -= ipOnPropertyChanged;
                m_configuration.CurrentIp.PropertyChanged += ipOnPropertyChanged;

                m_configuration.CurrentNetMask.PropertyChanged -= netMaskOnPropertyChanged;
                m_configuration.CurrentNetMask.PropertyChanged += netMaskOnPropertyChanged;

                RefreshCurrentSettings();
            }



            #endregion

            #region EventHandlers



            /// <summary>
            /// A device-side change overwrites any local edit of that field.
            /// </summary>
            private void addressingModeOnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName != "RemoteState")
                {
                    return;
                }

                CurrentNetworkRouting = m_configuration.AddressingMode.RemoteState;
                // Needed when the copy already held the new value and the setter returned without
                // recomputing.
                UpdateHasChanges();
            }

            private void ipOnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName != "RemoteState")
                {
                    return;
                }

                CurrentIp = m_configuration.CurrentIp.RemoteState.ToString();
                UpdateHasChanges();
            }

            private void netMaskOnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName != "RemoteState")
                {
                    return;
                }

                CurrentNetMask = m_configuration.CurrentNetMask.RemoteState.ToString();
                UpdateHasChanges();
            }
            #endregion



            #region Public methods

            /// <summary>
            /// Removes this wrapper's handlers from the interface that it does not own.
            /// </summary>
            protected override void DisposeManagedResources()

            {

                m_configuration.AddressingMode.PropertyChanged -= addressingModeOnPropertyChanged;

                m_configuration.CurrentIp.PropertyChanged -= ipOnPropertyChanged;

                m_configuration.CurrentNetMask.PropertyChanged -= netMaskOnPropertyChanged;



                base.DisposeManagedResources();

            }



            /// <summary>
            /// Fields are set one at a time, so HasChanges can be briefly true between steps before
            /// it settles.
            /// </summary>
            public void RefreshCurrentSettings()
            {
                CurrentNetworkRouting = m_configuration.AddressingMode.RemoteState;
                CurrentIp = m_configuration.CurrentIp.RemoteState.ToString();
                CurrentNetMask = m_configuration.CurrentNetMask.RemoteState.ToString();
            }

            /// <summary>
            /// Any one of the three fields differing from the device's value makes HasChanges true.
            /// </summary>
            public void UpdateHasChanges()
            {
                HasChanges = m_configuration.AddressingMode.RemoteState != CurrentNetworkRouting ||
                             m_configuration.CurrentIp.RemoteState.ToString() != CurrentIp ||
                             m_configuration.CurrentNetMask.RemoteState.ToString() != CurrentNetMask;
            }



            #endregion
        }

        #endregion
    }
}
