/*
 * Backs a picker that patches one target to a networked audio device, an AES67 flow or to nothing.
 * It keeps a keyed collection of wrappers that starts as a copy of what DanteApiManager holds and
 * is then updated by the manager's added and removed events. A target given to SetPatchable is
 * copied into bindable properties once, and its PropertyChanged events keep them current
 * afterwards. Patch runs the target's own patch call on a background task, and the IsPatching flag
 * blocks a second call while one runs. Delete and duplicate-name popups are driven by flag
 * properties, and a pending delete action is kept until it is confirmed or closed.
 */
using Caliburn.Micro;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Wrapper.Audinate;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Wrapper.Audinate.Events;
using DalroVio.Wrapper.Audinate.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace DalroVio.Audio.Common.Windows.ViewModels.Sources
{
    public class AoipDevicePatcherViewModel : DisposablePropertyChangedBase
    {
        /// <summary>
        /// Keys are the raw objects from DanteApiManager (DanteDevice or AES67Flow, plus
        /// DanteDevice.Empty for the none entry), so the removed handlers can find a wrapper by the
        /// same object the event carries.
        /// </summary>
        private readonly ThreadSafeObservableDictionary<object, AoipDeviceWrapper> m_aoipDevices;

        private PatchingData m_actualPatchingData;
        private string m_aes67RawPatchOnDanteWarningMessage;
        private bool m_allowAes67RawPatchOnDante;
        
        /// <summary>
        /// Set by ShowDeleteConfirmPopup; ConfirmDelete runs it and CloseDeleteConfirmPopup clears
        /// it, so it runs at most once for each popup.
        /// </summary>
        private Action m_deleteAction;
        private string m_duplicateName;
        private bool m_hasTarget;
        private bool m_isPatching;
        private bool m_isTargetDiscovered;
        /// <summary>
        /// Only one target's PropertyChanged is followed at a time, because SetPatchable unhooks
        /// the old target before it stores the new one.
        /// </summary>
        private IAoipPatchable m_patchable;
        
        private AoipDeviceWrapper m_selectedAoipDevice;
        private AoipDeviceChannelWrapper m_selectedChannel;
        private bool m_showDeleteConfirmMessage;
        private bool m_showDuplicateNameWarning;
        private string m_targetName;
        private AoipType m_type;

        /// <summary>
        /// Copies the target's CurrentPatchingData and falls back to PatchingData.None when there
        /// is no target or the target's value is null.
        /// </summary>
        public PatchingData ActualPatchingData
        {
            get => m_actualPatchingData;
            private set
            {
                if (m_actualPatchingData == value)
                    return;

                m_actualPatchingData = value;
                OnPropertyChanged(nameof(ActualPatchingData));
            }
        }

        public Aes67RawFlowAddViewModel AddRawFlowVm { get; }

        public string Aes67RawPatchOnDanteWarningMessage
        {
            get => m_aes67RawPatchOnDanteWarningMessage;
            private set
            {
                if (m_aes67RawPatchOnDanteWarningMessage == value)
                    return;

                m_aes67RawPatchOnDanteWarningMessage = value;
                OnPropertyChanged(nameof(Aes67RawPatchOnDanteWarningMessage));
            }
        }

        public bool AllowAes67RawPatchOnDante
        {
            get => m_allowAes67RawPatchOnDante;
            private set
            {
                if (m_allowAes67RawPatchOnDante == value)
                    return;

                m_allowAes67RawPatchOnDante = value;
                OnPropertyChanged(nameof(AllowAes67RawPatchOnDante));
            }
        }

        /// <summary>
        /// Read-only bindable view over the dictionary's values, built once in the constructor;
        /// views bind to this rather than to the dictionary.
        /// </summary>
        public IReadOnlyBindableList<AoipDeviceWrapper> AoipDevices { get; }

        public string DuplicateName
        {
            get => m_duplicateName;
            private set
            {
                if (m_duplicateName == value)
                    return;

                m_duplicateName = value;
                OnPropertyChanged(nameof(DuplicateName));
            }
        }

        /// <summary>
        /// Computed on each read with no backing field, so the change notice is raised by hand in
        /// m_patchable_PropertyChanged and at the end of SetPatchable.
        /// </summary>
        public string ErrorDescription => m_patchable?.ErrorDescription;

        /// <summary>
        /// With no target this yields the enum's default value instead of null.
        /// </summary>
        public StatusSeverity ErrorStatus => m_patchable?.ErrorStatus ?? default(StatusSeverity);

        public bool HasTarget
        {
            get => m_hasTarget;
            private set
            {
                if (m_hasTarget == value)
                    return;

                m_hasTarget = value;
                OnPropertyChanged(nameof(HasTarget));
            }
        }

        public bool IsPatching
        {
            get => m_isPatching;
            private set
            {
                if (m_isPatching == value)
                    return;

                m_isPatching = value;
                OnPropertyChanged(nameof(IsPatching));
            }
        }

        public bool IsTargetDiscovered
        {
            get => m_isTargetDiscovered;
            private set
            {
                if (m_isTargetDiscovered == value)
                    return;

                m_isTargetDiscovered = value;
                OnPropertyChanged(nameof(IsTargetDiscovered));
            }
        }

        /// <summary>
        /// Wraps DanteDevice.Empty and is stored under that same key, so "no source" is listed
        /// beside the real devices and flows.
        /// </summary>
        public AoipDeviceWrapper PatchToNone { get; }

        public AoipDeviceWrapper SelectedAoipDevice
        {
            get => m_selectedAoipDevice;
            set
            {
                if (m_selectedAoipDevice == value)
                    return;

                m_selectedAoipDevice = value;
                OnPropertyChanged(nameof(SelectedAoipDevice));

                // A channel belongs to one device, so changing the device drops the channel
                // choice; subscribers see the device change before the channel change.
                SelectedChannel = null;
            }
        }

        public AoipDeviceChannelWrapper SelectedChannel
        {
            get => m_selectedChannel;
            set
            {
                if (m_selectedChannel == value)
                    return;

                m_selectedChannel = value;
                OnPropertyChanged(nameof(SelectedChannel));
            }
        }

        public bool ShowDeleteConfirmMessage
        {
            get => m_showDeleteConfirmMessage;
            private set
            {
                if (m_showDeleteConfirmMessage == value)
                    return;

                m_showDeleteConfirmMessage = value;
                OnPropertyChanged(nameof(ShowDeleteConfirmMessage));
            }
        }

        public bool ShowDuplicateNameWarning
        {
            get => m_showDuplicateNameWarning;
            private set
            {
                if (m_showDuplicateNameWarning == value)
                    return;

                m_showDuplicateNameWarning = value;
                OnPropertyChanged(nameof(ShowDuplicateNameWarning));
            }
        }

        public string TargetName
        {
            get => m_targetName;
            private set
            {
                if (m_targetName == value)
                    return;

                m_targetName = value;
                OnPropertyChanged(nameof(TargetName));
            }
        }

        public AoipType Type
        {
            get => m_type;
            private set
            {
                if (m_type == value)
                    return;

                m_type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        public AoipDevicePatcherViewModel()
        {
            m_aoipDevices = new ThreadSafeObservableDictionary<object, AoipDeviceWrapper>();
            AoipDevices = m_aoipDevices.Values.AsBindable();

            PatchToNone = new AoipDeviceWrapper(this, DanteDevice.Empty);
            AddRawFlowVm = new Aes67RawFlowAddViewModel();

            // Subscribes before the snapshot below is taken, so devices or flows announced while
            // the copy runs still reach the handlers.
            DanteApiManager.Instance.Started += DanteApiManager_Started;
            DanteApiManager.Instance.Stopped += DanteApiManager_Stopped;

            DanteApiManager.Instance.DanteDeviceAdded += DanteApiManager_DanteDeviceAdded;
            DanteApiManager.Instance.DanteDeviceRemoved += DanteApiManager_DanteDeviceRemoved;
            
            DanteApiManager.Instance.AES67FlowAdded += DanteApiManager_AES67FlowAdded;
            DanteApiManager.Instance.AES67FlowRemoved += DanteApiManager_AES67FlowRemoved;
            
            // The write token is held for the whole bulk fill, so the none entry, devices and
            // flows go in as one batch under the dictionary's lock until the using block disposes
            // the token.
            using (var token = m_aoipDevices.Lock.CreateWriteToken())
            {
                token.Acquire();

                m_aoipDevices.Add(DanteDevice.Empty, PatchToNone);

                foreach (var device in DanteApiManager.Instance.Devices)
                {
                    m_aoipDevices.Add(device, new AoipDeviceWrapper(this, device));
                }

                foreach (var flow in DanteApiManager.Instance.AES67Flows)
                {
                    m_aoipDevices.Add(flow, new AoipDeviceWrapper(this, flow));
                }
            }

            // Runs only after the dictionary holds every entry, because the wrapper was built
            // before any other entry was added.
            PatchToNone.UpdateIsVisible();
        }

        private void DanteApiManager_AES67FlowAdded(object sender, ValueEventArgs<AES67Flow> eventArgs)
        {
            // A new wrapper is built even when the key is already present; AddIfNotExist decides
            // whether it is stored.
            m_aoipDevices.AddIfNotExist(eventArgs.Value, new AoipDeviceWrapper(this, eventArgs.Value));
        }

        private void DanteApiManager_AES67FlowRemoved(object sender, ValueEventArgs<AES67Flow> eventArgs)
        {
            // Removal is by key, so it finds the entry only if the event carries the same object,
            // or an equal key, as the one that was added.
            m_aoipDevices.Remove(eventArgs.Value);
        }

        private void DanteApiManager_DanteDeviceAdded(object sender, ValueEventArgs<DanteDevice> eventArgs)
        {
            m_aoipDevices.AddIfNotExist(eventArgs.Value, new AoipDeviceWrapper(this, eventArgs.Value));
        }

        private void DanteApiManager_DanteDeviceRemoved(object sender, ValueEventArgs<DanteDevice> eventArgs)
        {
            m_aoipDevices.Remove(eventArgs.Value);
        }

        private void DanteApiManager_Started(object sender, ValueEventArgs<string[]> eventArgs)
        {
        }

        private void DanteApiManager_Stopped(object sender, EventArgs eventArgs)
        {
        }

        /// <summary>
        /// Maps each target property name to this view model's mirror of it; names not listed are
        /// ignored.
        /// </summary>
        private void m_patchable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IAoipPatchable.AoipName):
                    // The target may have been cleared by SetPatchable while this notice was still
                    // on its way.
                    if (m_patchable == null)
                        break;

                    var name = m_patchable.AoipName;
                    TargetName = name;
                    // AES67 targets always count as discovered; any other type needs a wrapper
                    // with the same name. For example, a target named "Stage-1" with no wrapper
                    // named "Stage-1" leaves IsTargetDiscovered false.
                    IsTargetDiscovered = m_patchable.AoipType == AoipType.Aes67 || m_aoipDevices.Values.Any(x => x.Name == name);
                    break;
                // Uses this view model's own property name, which matches because the target's
                // property has the same name.
                case nameof(AllowAes67RawPatchOnDante):
                    AllowAes67RawPatchOnDante = m_patchable?.AllowAes67RawPatchOnDante ?? false;
                    break;
                case nameof(IAoipPatchable.Aes67RawPatchOnDanteWarningMessage):
                    Aes67RawPatchOnDanteWarningMessage = m_patchable?.Aes67RawPatchOnDanteWarningMessage;
                    break;
                case nameof(IAoipPatchable.ErrorStatus):
                    OnPropertyChanged(nameof(ErrorStatus));
                    break;
                case nameof(IAoipPatchable.ErrorDescription):
                    OnPropertyChanged(nameof(ErrorDescription));
                    break;
                case nameof(IAoipPatchable.CurrentPatchingData):
                    ActualPatchingData = m_patchable?.CurrentPatchingData ?? PatchingData.None;
                    break;
            }
        }

        internal void OnViewLoaded()
        {
            // The device is set first because its setter clears SelectedChannel. If nothing is
            // patched, both end up null.
            SelectedAoipDevice = AoipDevices.FirstOrDefault(x => x.IsPatched);
            SelectedChannel = SelectedAoipDevice?.Channels.FirstOrDefault(x => x.IsPatched);
        }

        protected override void DisposeManagedResources()
        {
            // Handlers are removed before the collections are disposed, so a manager event that
            // arrives during teardown does not add to a dictionary that is being cleared.
            DanteApiManager.Instance.Started -= DanteApiManager_Started;
            DanteApiManager.Instance.Stopped -= DanteApiManager_Stopped;

            DanteApiManager.Instance.DanteDeviceAdded -= DanteApiManager_DanteDeviceAdded;
            DanteApiManager.Instance.DanteDeviceRemoved -= DanteApiManager_DanteDeviceRemoved;

            DanteApiManager.Instance.AES67FlowAdded -= DanteApiManager_AES67FlowAdded;
            DanteApiManager.Instance.AES67FlowRemoved -= DanteApiManager_AES67FlowRemoved;
            
            // The bindable view is disposed before the dictionary it reads from.
            AoipDevices.TryDisposeIfPossible();
            m_aoipDevices.TryDisposeAllThenClear();

            base.DisposeManagedResources();
        }

        public void AddOfflineDevice()
        {
            // Any type other than Aes67 is handled as a device.
            if (Type == AoipType.Aes67)
            {
                AddOfflineItem("AES67-Flow", DanteApiManager.Instance.GetAES67FlowsName,
                               DanteApiManager.Instance.AlreadyExistsAES67FlowName,
                               DanteApiManager.Instance.AddOfflineAES67Flow,
                               (added, wrapper) => wrapper.Name.Equals(added.Name));
            }
            else
            {
                AddOfflineItem("Dante-Device", DanteApiManager.Instance.GetDevicesName,
                               DanteApiManager.Instance.AlreadyExistsDanteDeviceName,
                               DanteApiManager.Instance.AddOfflineDevice,
                               (added, wrapper) => wrapper.Name.Equals(added.Name));
            }
        }

        /// <summary>
        /// Builds a free placeholder name, asks the manager to add the item and then selects its
        /// wrapper. If getNames returns 2 names for "Dante-Device", the first try is
        /// "Dante-Device-(2)"; if that name is taken, the loop tries "-(3)", "-(4)" and so on. If
        /// getNames returns no names, the bare name is tried first.
        /// </summary>
        private void AddOfflineItem<T>(string newName, Func<string, IEnumerable<string>> getNames, Func<string, bool> alreadyExists, Func<string, T> add, Func<T, AoipDeviceWrapper, bool> findWrapper)
        {
            var dummyCounter = getNames(newName).Count();
            var dummyName = dummyCounter == 0 ? newName : newName + "-(" + dummyCounter + ")";

            while (alreadyExists(dummyName))
            {
                dummyCounter++;
                var name = dummyCounter == 0 ? newName : newName + "-(" + dummyCounter + ")";
                dummyName = name;
            }

            var added = add(dummyName);
            // A null result means the manager added nothing, so there is nothing to select.
            if(added == null)
                return;

            // The wrapper comes from the manager's added event, not from this method; if that
            // event has not yet stored one, the method stops without selecting anything.
            var wrapper = m_aoipDevices.Values.FirstOrDefault(d => findWrapper(added, d));
            if(wrapper == null)
                return;

            SelectedAoipDevice = wrapper;
            // Selects the new wrapper and sets its IsEditing flag.
            wrapper.IsEditing = true;
        }

        public void CloseDeleteConfirmPopup()
        {
            ShowDeleteConfirmMessage = false;
            m_deleteAction = null;
        }

        public void CloseDuplicateNamePopup()
        {
            ShowDuplicateNameWarning = false;
        }

        /// <summary>
        /// Closing afterwards clears the action, so a second confirm does nothing.
        /// </summary>
        public void ConfirmDelete()
        {
            m_deleteAction?.Invoke();
            CloseDeleteConfirmPopup();
        }

        public AoipDeviceWrapper FindAoipDevice(Func<AoipDeviceWrapper, bool> predicate)
        {
            return m_aoipDevices.Values.FirstOrDefault(predicate);
        }

        /// <summary>
        /// Returns at once while a patch is running. m_patchable is read on the worker thread when
        /// the task runs, so it patches whatever target is set at that moment, and nothing is
        /// patched if none is set.
        /// </summary>
        public void Patch(PatchingData patching)
        {
            if (IsPatching)
                return;

            IsPatching = true;

            Task.Factory.StartNew(() =>
            {
                try
                {
                    m_patchable?.Patch(patching);
                }
                catch (Exception ex)
                {
                    LogManager.GetLog(typeof(AoipDevicePatcherViewModel)).Error(ex);
                }
                finally
                {
                    // Reset in finally, so a failure, which is logged, or a missing target still
                    // frees the guard.
                    IsPatching = false;
                }
            });
        }
        
        /// <summary>
        /// The values are copied once here because the PropertyChanged handler only sees later
        /// changes.
        /// </summary>
        public void SetPatchable(IAoipPatchable patchable)
        {
            if (m_patchable != null)
            {
                // Unhooks the old target first so its changes stop updating this view model.
                m_patchable.PropertyChanged -= m_patchable_PropertyChanged;
            }

            m_patchable = patchable;

            if (patchable != null)
            {
                patchable.PropertyChanged += m_patchable_PropertyChanged;

                Type = patchable.AoipType;

                TargetName = patchable.AoipName;
                IsTargetDiscovered = patchable.AoipType == AoipType.Aes67 || m_aoipDevices.Values.Any(x => x.Name == patchable.AoipName);

                ActualPatchingData = patchable.CurrentPatchingData;

                AllowAes67RawPatchOnDante = patchable.AllowAes67RawPatchOnDante;
                Aes67RawPatchOnDanteWarningMessage = patchable.Aes67RawPatchOnDanteWarningMessage;

                // An AES67 target that allows raw patching is offered the two add modes without
                // Sap; every other target is offered all three.
                if (patchable.AoipType == AoipType.Aes67 && patchable.AllowAes67RawPatchOnDante)
                {
                    AddRawFlowVm.SetAvailableAddModes(Aes67RawFlowAddViewModel.AddMode.Sdp,
                                                      Aes67RawFlowAddViewModel.AddMode.DolbyAtmosConnect);
                }
                else
                {
                    AddRawFlowVm.SetAvailableAddModes(Aes67RawFlowAddViewModel.AddMode.Sap,
                                                      Aes67RawFlowAddViewModel.AddMode.Sdp,
                                                      Aes67RawFlowAddViewModel.AddMode.DolbyAtmosConnect);
                }

                HasTarget = true;
            }
            else
            {
                HasTarget = false;
                TargetName = null;
                IsTargetDiscovered = false;
                
                ActualPatchingData = PatchingData.None;

                AllowAes67RawPatchOnDante = false;
                Aes67RawPatchOnDanteWarningMessage = null;
            }

            // The error properties are computed from m_patchable, so they change whenever the
            // target is replaced or cleared.
            OnPropertyChanged(nameof(ErrorStatus));
            OnPropertyChanged(nameof(ErrorDescription));
        }

        public void ShowAddFlow()
        {
            AddRawFlowVm.Show(m_patchable);
        }

        public void ShowDeleteConfirmPopup(string targetName, Action deleteConfirmed)
        {
            // DuplicateName is reused here to carry the name of the item to delete into the
            // confirmation popup.
            DuplicateName = targetName;
            m_deleteAction = deleteConfirmed;
            ShowDeleteConfirmMessage = true;
        }

        public void ShowDuplicatedNamePopup(string name)
        {
            // Shares DuplicateName with the delete popup, so opening either popup overwrites the
            // name the other one shows.
            DuplicateName = name;
            ShowDuplicateNameWarning = true;
        }
    }
}
