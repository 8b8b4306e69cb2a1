/*
 * Shows the device's general-purpose pins as a list of editable pin view models and writes edits
 * back to the device's GPI and GPO configuration components. loadSpeakerConfiguration reads the
 * GPI mode flags and the GPO Generals and Types states. It builds one GPXPinViewModel per pin,
 * with a target wrapper per speaker and per input line, and decodes the device state into pin
 * mode, action, polarity and targets. ApplyChanges encodes the pins back into the same components
 * at the same indexes. Handlers on the device components rebuild the list, while handlers on the
 * pin view models only raise Changed once the first load has finished.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    using Caliburn.Micro;
    using DalroVio.Audio.Common.Components;
    using DalroVio.Audio.Entities.GPX;
    using DalroVio.Audio.Models.Flexa.Blocks.Gpio;
    using DalroVio.Audio.Models.Flexa.ViewModels.Enums;
    using DalroVio.Collections;
    using DalroVio.Collections.Threading;
    using DalroVio.Entities;
    using DalroVio.Entities.Components.Base;
    using DalroVio.Extensions;
    using DalroVio.MVVM.Windows.Collections;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading.Tasks;

    [Export]
    public class SystemInfoGPXViewModel : EntityViewModelBase
    {
        /// <summary>
        /// Values of a GPO Generals EditableState. initGPXPinViewModel decodes with these constants
        /// and ApplyChanges encodes with them, so both directions must stay in step. Each
        /// *_REVERSED value is the inverted-polarity counterpart of its plain value.
        /// </summary>
        private const int DC5_VOLT = 2;
        private const int DEVICE_FAULT = 0;
        private const int DEVICE_FAULT_REVERSED = 7;
        private const int EXTERNAL_BLINK = 6;
        private const int GROUND = 3;
        private const int INPUT_MONITORING = 4;
        private const int INPUT_MONITORING_REVERSED = 9;
        private const int LOAD_MONITORING = 5;
        private const int LOAD_MONITORING_REVERSED = 10;
        /// <summary>
        /// Any Generals state at or below this value decodes as an unused pin. ApplyChanges writes
        /// it for None pins, for input pins, and for output pins without an action.
        /// </summary>
        private const int NONE = -1;

        /// <summary>
        /// Static and mutable, so it is shared by all instances.
        /// </summary>
        public static string Description = "GPX";

        /// <summary>
        /// Backing list of pin view models, cleared and refilled on each reload under its write
        /// lock. Bindings see it only through the read-only GPXConfiguration wrapper.
        /// </summary>
        private readonly ThreadSafeObservableCollection<GPXPinViewModel> m_gpxConfiguration;

        /// <summary>
        /// Set while ApplyChanges writes to the device, so that loadSpeakerConfiguration returns
        /// early instead of rebuilding the list being read.
        /// </summary>
        private bool m_applying;

        private bool m_changed;

        private GPXPinViewModel m_currentGPX;

        private int m_gpxs;

        private bool m_isPolaritySupported;

        /// <summary>
        /// Becomes true only after the first load in OnModelAssigned. Until then the pin and
        /// wrapper handlers ignore changes, so the initial population does not raise Changed.
        /// </summary>
        private bool m_loaded;

        /// <summary>
        /// The collections start empty and are filled by loadSpeakerConfiguration once a model
        /// supporting GPX is assigned.
        /// </summary>
        public SystemInfoGPXViewModel()
        {
            m_gpxConfiguration = new ThreadSafeObservableCollection<GPXPinViewModel>();

            GPXConfiguration = m_gpxConfiguration.AsReadOnlyBindable();

            AvailableOutputActions = new BindableCollection<GPXOutputActionEnum>();

            AvailableInputActions = new BindableCollection<GPXInputActionEnum>();
        }

        public BindableCollection<GPXInputActionEnum> AvailableInputActions { get; }

        public BindableCollection<GPXOutputActionEnum> AvailableOutputActions { get; }

        /// <summary>
        /// Tracks unsaved edits. The pin handlers set it, and both a reload and ApplyChanges clear
        /// it.
        /// </summary>
        public bool Changed
        {
            get => m_changed;
            private set
            {
                if (value == m_changed)
                    return;

                m_changed = value;
                NotifyOfPropertyChange(() => Changed);
            }
        }

        public GPXPinViewModel CurrentGPX
        {
            get => m_currentGPX;
            set
            {
                if (value == m_currentGPX)
                    return;

                m_currentGPX = value;
                NotifyOfPropertyChange(() => CurrentGPX);
            }
        }

        public IReadOnlyBindableList<GPXPinViewModel> GPXConfiguration { get; }

        /// <summary>
        /// Pin count, read once in OnModelAssigned; later reloads rebuild the list from NumberOfGpx
        /// without updating this value.
        /// </summary>
        public int GPXs
        {
            get => m_gpxs;
            private set
            {
                if (value == m_gpxs)
                    return;

                m_gpxs = value;
                NotifyOfPropertyChange(() => GPXs);
            }
        }

        /// <summary>
        /// Decided in loadSpeakerConfiguration from the MutePolarities restrictions. When false,
        /// polarity flags are neither read into the pins nor written back.
        /// </summary>
        public bool IsPolaritySupported
        {
            get => m_isPolaritySupported;
            private set
            {
                if (value == m_isPolaritySupported)
                    return;

                m_isPolaritySupported = value;
                NotifyOfPropertyChange(() => IsPolaritySupported);
            }
        }

        /// <summary>
        /// Once loaded, any property change of a pin view model counts as an edit.
        /// </summary>
        private void Config_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!m_loaded)
                return;

            Changed = true;
        }

        /// <summary>
        /// Only Value changes of a speaker or input wrapper count as an edit; the wrappers' other
        /// notifications are ignored.
        /// </summary>
        private void Configuration_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!m_loaded)
                return;

            if (e.PropertyName != nameof(TargetWrapper<bool>.Value))
                return;

            Changed = true;
        }

        /// <summary>
        /// Raised by a GPI mode or a GPO Generals or Types component. Only EditableState changes
        /// trigger a rebuild, which runs as a started task rather than inline.
        /// </summary>
        private void gpxDevice_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(RemoteableComponent<int>.EditableState))
                return;

            Task.Factory.StartNewRecursive(loadSpeakerConfiguration);
        }

        /// <summary>
        /// A change in restriction alters which actions and polarity are offered, so the whole
        /// configuration is rebuilt.
        /// </summary>
        private void restrictedGpi_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RestrictedIntComponent.Restricted))
                Task.Factory.StartNewRecursive(loadSpeakerConfiguration);
        }

        /// <summary>
        /// Routing changes trigger the same full rebuild, again only for EditableState changes.
        /// </summary>
        private void RoutingConfiguration_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(RemoteableComponent<int>.EditableState))
                return;

            Task.Factory.StartNewRecursive(loadSpeakerConfiguration);
        }

        /// <summary>
        /// Decodes the device state of one pin into its view model. The GPI mode takes precedence:
        /// any mode other than None makes the pin an input, and the GPO state is then not read.
        /// Otherwise the pin mode and output action come from the GPO Generals entry. The speaker
        /// and input wrappers must already be added, because targets are set by position.
        /// </summary>
        private void initGPXPinViewModel(GPXPinViewModel config, AdvancedGpiConfig gpiConfig, AdvancedGpoConfig gpoConfig)
        {
            // Pins are numbered from 1 while the device arrays are indexed from 0, so pin 1 reads
            // entry 0.
            var index = config.Index - 1;

            var mode = gpiConfig.Gpis[index].Mode.EditableState;

            if (mode != GpiMode.None)
            {
                config.PinMode = GPXInputModeEnum.Input;
                // Cleared first, so an input mode with no recognised action flag leaves
                // InputAction null.
                config.InputAction = null;
                config.HandledBy4221 = mode.HasFlag(GpiMode.HandledBy4221);

                // Only as many flags as there are speakers are examined; flags past the speaker
                // count are ignored. The three loops run in this order, so when flags of several
                // kinds are set the later action wins (SourceSelection over Mute over VCA), while
                // every matching target stays ticked.
                for (int ii = 0; ii < AdvancedGpiConfig.VcaModes.Length; ii++)
                {
                    if (config.TargetSpeakers.Count <= ii)
                        continue;

                    if (mode.HasFlag(AdvancedGpiConfig.VcaModes[ii]))
                    {
                        config.InputAction = GPXInputActionEnum.VCA;
                        config.TargetSpeakers[ii].Value = true;
                    }
                }

                for (int ii = 0; ii < AdvancedGpiConfig.MuteModes.Length; ii++)
                {
                    if (config.TargetSpeakers.Count <= ii)
                        continue;

                    if (mode.HasFlag(AdvancedGpiConfig.MuteModes[ii]))
                    {
                        config.InputAction = GPXInputActionEnum.Mute;
                        config.TargetSpeakers[ii].Value = true;

                        // Polarity is only ever set to Inverted here, never back. When polarity is
                        // unsupported, the flag is ignored.
                        if (IsPolaritySupported)
                        {
                            if (mode.HasFlag(GpiMode.MutePolarity))
                                config.Polarity = GPXPolarity.Inverted;
                        }
                    }
                }

                for (int ii = 0; ii < AdvancedGpiConfig.SsForceModes.Length; ii++)
                {
                    if (config.TargetInputs.Count <= ii)
                        continue;

                    if (mode.HasFlag(AdvancedGpiConfig.SsForceModes[ii]))
                    {
                        config.InputAction = GPXInputActionEnum.SourceSelection;
                        config.TargetInputs[ii].Value = true;

                        if (IsPolaritySupported)
                        {
                            if (mode.HasFlag(GpiMode.SsForcePolarity))
                                config.Polarity = GPXPolarity.Inverted;
                        }

                        // Priority flags map one slot up: Priority1 gives Slot2, Priority2 gives
                        // Slot3, Priority3 gives Slot4, and no priority flag gives Slot1.
                        // ApplyChanges encodes the reverse mapping.
                        if (mode.HasFlag(GpiMode.SsForcePriority1))
                            config.TargetSlot = GPXTargetSlot.Slot2;
                        else if (mode.HasFlag(GpiMode.SsForcePriority2))
                            config.TargetSlot = GPXTargetSlot.Slot3;
                        else if (mode.HasFlag(GpiMode.SsForcePriority3))
                            config.TargetSlot = GPXTargetSlot.Slot4;
                        else
                            config.TargetSlot = GPXTargetSlot.Slot1;
                    }
                }
            }
            else
            {
                // For example, a state of -1 gives None, 2 gives DC5Volt and 3 gives Ground. Any
                // other value, such as 0 or 7, gives Output, which the next switch refines.
                config.PinMode = gpoConfig.Generals[index].EditableState switch
                {
                    <= NONE => GPXInputModeEnum.None,
                    DC5_VOLT => GPXInputModeEnum.DC5Volt,
                    GROUND => GPXInputModeEnum.Ground,
                    _ => GPXInputModeEnum.Output
                };

                if (config.PinMode == GPXInputModeEnum.Output)
                {
                    // Output states that match no action constant, such as 1 or 8, leave the pin
                    // as Output with a null OutputAction.
                    switch (gpoConfig.Generals[index].EditableState)
                    {
                        case DEVICE_FAULT:
                        case DEVICE_FAULT_REVERSED:
                            config.OutputAction = GPXOutputActionEnum.DeviceFault;

                            if (IsPolaritySupported
                                && gpoConfig.Generals[index].EditableState == DEVICE_FAULT_REVERSED)
                            {
                                config.Polarity = GPXPolarity.Inverted;
                            }

                            break;
                        case INPUT_MONITORING:
                        case INPUT_MONITORING_REVERSED:
                            config.OutputAction = GPXOutputActionEnum.InputMonitoring;

                            if (IsPolaritySupported &&
                                gpoConfig.Generals[index].EditableState == INPUT_MONITORING_REVERSED)
                            {
                                config.Polarity = GPXPolarity.Inverted;
                            }

                            // The Types state is expanded with GetBits, and entry ii is copied to
                            // input wrapper ii, so input targets follow bit positions.
                            var bitInputs = gpoConfig.Types[index].EditableState.GetBits();

                            for (int ii = 0; ii < config.TargetInputs.Count; ii++)
                            {
                                config.TargetInputs[ii].Value = bitInputs[ii];
                            }

                            break;
                        case LOAD_MONITORING:
                        case LOAD_MONITORING_REVERSED:
                            config.OutputAction = GPXOutputActionEnum.LoadMonitoring;

                            if (IsPolaritySupported &&
                                gpoConfig.Generals[index].EditableState == LOAD_MONITORING_REVERSED)
                            {
                                config.Polarity = GPXPolarity.Inverted;
                            }

                            var bitOutputs = gpoConfig.Types[index].EditableState.GetBits();

                            // A speaker whose wrapper is null (a speaker without ways) is skipped
                            // and stays null, so only speakers with ways take a bit.
                            for (int ii = 0; ii < config.TargetSpeakers.Count; ii++)
                            {
                                if (config.TargetSpeakers[ii].Value.HasValue)
                                    config.TargetSpeakers[ii].Value = bitOutputs[ii];
                            }

                            break;
                        case EXTERNAL_BLINK:
                            config.OutputAction = GPXOutputActionEnum.ExternalBlink;
                            break;
                        default:
                            config.OutputAction = null;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole pin list from the device. It returns without change if the model does
        /// not support GPX, while ApplyChanges is running, or if either config component is
        /// missing. Available actions and polarity support are settled first, because
        /// initGPXPinViewModel reads IsPolaritySupported. Then the device handlers are
        /// resubscribed, the old view models are detached, and the list is rebuilt.
        /// </summary>
        private void loadSpeakerConfiguration()
        {
            var model = Model.Model as ISupportGPX;
            if (model == null)
                return;

            if (m_applying)
                return;

            var gpiConfig = Model.FindChildren<AdvancedGpiConfig>().FirstOrDefault();
            var gpoConfig = Model.FindChildren<AdvancedGpoConfig>().FirstOrDefault();

            if (gpiConfig == null
                || gpoConfig == null)
            {
                return;
            }

            // load available actions
            var availableOutputActions = Enum.GetValues<GPXOutputActionEnum>().ToList();
            var availableInputActions = Enum.GetValues<GPXInputActionEnum>().ToList();

            // remove Source Selection from the available actions when SS Forces are restricted
            if (gpiConfig.SsForces.Any(x => x.Restricted))
                availableInputActions.Remove(GPXInputActionEnum.SourceSelection);

            AvailableInputActions.Initialize(availableInputActions, false);

            // A restricted mute polarity turns polarity off for every pin and also withdraws
            // ExternalBlink from the output actions.
            if (gpiConfig.MutePolarities.Any(x => x.Restricted))
            {
                IsPolaritySupported = false;
                availableOutputActions.Remove(GPXOutputActionEnum.ExternalBlink);
            }
            else
            {
                IsPolaritySupported = true;
            }

            AvailableOutputActions.Initialize(availableOutputActions, false);

            // subscribe feature changes
            foreach (var gpi in gpiConfig.Gpis)
            {
                // Removing before adding keeps exactly one subscription per component, however
                // many times the reload runs.
                gpi.Mode.PropertyChanged -= gpxDevice_PropertyChanged;
                gpi.Mode.PropertyChanged += gpxDevice_PropertyChanged;
            }

            foreach (var gpiRestricted in gpiConfig.SsForces.Merge(gpiConfig.MutePolarities))
            {
                gpiRestricted.PropertyChanged -= restrictedGpi_PropertyChanged;
                gpiRestricted.PropertyChanged += restrictedGpi_PropertyChanged;
            }

            foreach (var comp in gpoConfig.Generals)
            {
                comp.PropertyChanged -= gpxDevice_PropertyChanged;
                comp.PropertyChanged += gpxDevice_PropertyChanged;
            }

            foreach (var comp in gpoConfig.Types)
            {
                comp.PropertyChanged -= gpxDevice_PropertyChanged;
                comp.PropertyChanged += gpxDevice_PropertyChanged;
            }

            // remove the subscriptions still held by the existing pin view models
            foreach (var existingVm in m_gpxConfiguration)
            {
                existingVm.PropertyChanged -= Config_PropertyChanged;

                foreach (var speaker in existingVm.TargetSpeakers)
                {
                    speaker.PropertyChanged -= Configuration_PropertyChanged;
                }

                // The wrapper lists are cleared only after their handlers are detached, because
                // the detaching loops need the lists still populated.
                existingVm.ClearTargetSpeakers();

                foreach (var input in existingVm.TargetInputs)
                {
                    input.PropertyChanged -= Configuration_PropertyChanged;
                }

                existingVm.ClearTargetInputs();
            }

            // Holding the write lock with notifications off keeps bound views from seeing a
            // half-built list. The single Refresh after the lock is released publishes the result.
            using (var wt = m_gpxConfiguration.Lock.CreateWriteToken())
            {
                wt.Acquire();

                m_gpxConfiguration.IsNotifying = false;

                foreach (var existingVm in m_gpxConfiguration)
                {
                    existingVm.PropertyChanged -= Config_PropertyChanged;
                    foreach (var speaker in existingVm.TargetSpeakers)
                    {
                        speaker.PropertyChanged -= Configuration_PropertyChanged;
                    }

                    existingVm.ClearTargetSpeakers();

                    foreach (var input in existingVm.TargetInputs)
                    {
                        input.PropertyChanged -= Configuration_PropertyChanged;
                    }

                    existingVm.ClearTargetSpeakers();
                }

                m_gpxConfiguration.Clear();

                // One view model per pin, numbered 1 to NumberOfGpx; with a count of 0 the list
                // stays empty.
                for (int ii = 1; ii <= model.NumberOfGpx; ii++)
                {
                    var gpxConfig = new GPXPinViewModel(ii);

                    gpxConfig.PropertyChanged += Config_PropertyChanged;

                    foreach (var sp in Model.Speakers)
                    {
                        // A speaker with no ways gets a null target, which decoding skips and
                        // ApplyChanges treats as not selected. Other speakers start at false. Each
                        // wrapper carries the speaker's GlobalIndex.
                        var speaker = new TargetWrapper<bool?>(sp.Ways.Count > 0 ? false : null, sp.GlobalIndex);
                        speaker.PropertyChanged += Configuration_PropertyChanged;
                        gpxConfig.AddTargetSpeaker(speaker);
                    }

                    foreach (var input in Model.InputSourceLines)
                    {
                        var wrapper = new TargetWrapper<bool>(false, input.GlobalIndex);
                        wrapper.PropertyChanged += Configuration_PropertyChanged;
                        gpxConfig.AddTargetInput(wrapper);
                    }

                    // Decoding runs after all wrappers are added and subscribed. On the first load
                    // m_loaded is still false, and Changed is reset below in any case, so decoding
                    // is never counted as an edit.
                    initGPXPinViewModel(gpxConfig, gpiConfig, gpoConfig);

                    m_gpxConfiguration.Add(gpxConfig);
                }

                m_gpxConfiguration.IsNotifying = true;
            }

            m_gpxConfiguration.Refresh();

            // The rebuilt list now mirrors the device, so no edits are pending.
            Changed = false;
        }

        /// <summary>
        /// Detaches every handler attached by OnModelAssigned and loadSpeakerConfiguration, both on
        /// the device components and on the current pin view models and their wrappers.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // Removing a handler that was never added does nothing for a .NET event. This covers
            // the case where the model did not support GPX and OnModelAssigned returned before
            // subscribing.
            Model.InternalRouting.Configuration.PropertyChanged -= RoutingConfiguration_PropertyChanged;

            var gpiConfig = Model.FindChildren<AdvancedGpiConfig>().FirstOrDefault();
            var gpoConfig = Model.FindChildren<AdvancedGpoConfig>().FirstOrDefault();

            if (gpiConfig != null
                && gpoConfig != null)
            {
                foreach (var gpi in gpiConfig.Gpis)
                {
                    gpi.Mode.PropertyChanged -= gpxDevice_PropertyChanged;
                }

                foreach (var gpiRestricted in gpiConfig.SsForces.Merge(gpiConfig.MutePolarities))
                {
                    gpiRestricted.PropertyChanged -= restrictedGpi_PropertyChanged;
                }

                foreach (var comp in gpoConfig.Generals)
                {
                    comp.PropertyChanged -= gpxDevice_PropertyChanged;
                }

                foreach (var comp in gpoConfig.Types)
                {
                    comp.PropertyChanged -= gpxDevice_PropertyChanged;
                }
            }

            // remove gpxConfig vm event subscriptions
            foreach (var gpinVm in m_gpxConfiguration)
            {
                gpinVm.PropertyChanged -= Config_PropertyChanged;

                foreach (var speaker in gpinVm.TargetSpeakers)
                {
                    speaker.PropertyChanged -= Configuration_PropertyChanged;
                }

                foreach (var input in gpinVm.TargetInputs)
                {
                    input.PropertyChanged -= Configuration_PropertyChanged;
                }
            }

            base.DisposeManagedResources();
        }

        /// <summary>
        /// Performs the first load. When the model does not implement ISupportGPX, it returns
        /// before subscribing, loading or setting m_loaded.
        /// </summary>
        protected override void OnModelAssigned()
        {
            var model = Model.Model as ISupportGPX;
            if (model == null)
            {
                return;
            }

            Model.InternalRouting.Configuration.PropertyChanged += RoutingConfiguration_PropertyChanged;

            GPXs = model.NumberOfGpx;

            loadSpeakerConfiguration();

            // Set after the load so that the initial population of the pins is not reported as an
            // edit.
            m_loaded = true;

            base.OnModelAssigned();
        }

        /// <summary>
        /// Encodes each pin view model back into the device components at the same zero-based
        /// index. For every pin not HandledBy4221, all three states are overwritten (GPI mode, GPO
        /// Generals and GPO Types), each starting from an empty value, so only the part matching
        /// the pin mode carries data. Example: an Output pin with LoadMonitoring and supported
        /// inverted polarity writes Generals LOAD_MONITORING_REVERSED, Types from the speaker
        /// targets and GPI None, which initGPXPinViewModel reads back as an output.
        /// </summary>
        public void ApplyChanges()
        {
            var gpiConfig = Model.FindChildren<AdvancedGpiConfig>().FirstOrDefault();
            var gpoConfig = Model.FindChildren<AdvancedGpoConfig>().FirstOrDefault();

            if (gpiConfig == null || gpoConfig == null)
            {
                return;
            }

            // While set, loadSpeakerConfiguration returns early, because the EditableState writes
            // below are watched by the device handlers.
            m_applying = true;

            foreach (var gpxConfig in m_gpxConfiguration)
            {
                var index = gpxConfig.Index - 1;

                var gpi = gpiConfig.Gpis[index].Mode;
                var general = gpoConfig.Generals[index];
                var type = gpoConfig.Types[index];

                // Pins marked HandledBy4221 are left untouched on the device.
                if (!gpxConfig.HandledBy4221)
                {
                    var editMode = GpiMode.None;

                    var editGeneral = NONE;
                    var editType = 0;

                    switch (gpxConfig.PinMode)
                    {
                        case GPXInputModeEnum.Input:
                            // An Input pin with a null InputAction matches no case and writes GPI
                            // None with Generals NONE, so it reloads as a None pin.
                            switch (gpxConfig.InputAction)
                            {
                                case GPXInputActionEnum.VCA:
                                    for (int ii = 0; ii < AdvancedGpiConfig.VcaModes.Length; ii++)
                                    {
                                        if (gpxConfig.TargetSpeakers.Count <= ii)
                                            continue;

                                        // A null speaker target counts as not selected.
                                        if (gpxConfig.TargetSpeakers[ii].Value ?? false)
                                        {
                                            editMode |= AdvancedGpiConfig.VcaModes[ii];
                                        }
                                    }
                                    break;
                                case GPXInputActionEnum.Mute:
                                    for (int ii = 0; ii < AdvancedGpiConfig.MuteModes.Length; ii++)
                                    {
                                        if (gpxConfig.TargetSpeakers.Count <= ii)
                                            continue;

                                        if (gpxConfig.TargetSpeakers[ii].Value ?? false)
                                        {
                                            editMode |= AdvancedGpiConfig.MuteModes[ii];

                                            // The polarity flag is added only alongside a selected
                                            // target, so with no target ticked the inverted
                                            // polarity is not stored.
                                            if (IsPolaritySupported
                                                && gpxConfig.Polarity == GPXPolarity.Inverted)
                                            {
                                                editMode |= GpiMode.MutePolarity;
                                            }
                                        }
                                    }
                                    break;

                                case GPXInputActionEnum.SourceSelection:
                                    for (int ii = 0; ii < AdvancedGpiConfig.SsForceModes.Length; ii++)
                                    {
                                        if (gpxConfig.TargetInputs.Count <= ii)
                                            continue;

                                        if (gpxConfig.TargetInputs[ii].Value)
                                        {
                                            editMode |= AdvancedGpiConfig.SsForceModes[ii];

                                            if (IsPolaritySupported
                                                && gpxConfig.Polarity == GPXPolarity.Inverted)
                                            {
                                                editMode |= GpiMode.SsForcePolarity;
                                            }

                                            // The inverse of the slot decoding: Slot1 adds no
                                            // priority flag, Slot2 adds Priority1, Slot3 adds
                                            // Priority2 and Slot4 adds Priority3. Any other slot
                                            // value throws.
                                            switch (gpxConfig.TargetSlot)
                                            {
                                                case GPXTargetSlot.Slot1:
                                                    break;
                                                case GPXTargetSlot.Slot2:
                                                    editMode |= GpiMode.SsForcePriority1;
                                                    break;
                                                case GPXTargetSlot.Slot3:
                                                    editMode |= GpiMode.SsForcePriority2;
                                                    break;
                                                case GPXTargetSlot.Slot4:
                                                    editMode |= GpiMode.SsForcePriority3;
                                                    break;
                                                default:
                                                    throw new ArgumentOutOfRangeException();
                                            }
                                        }
                                    }
                                    break;
                            }
                            break;
                        case GPXInputModeEnum.Output:
                            switch (gpxConfig.OutputAction)
                            {
                                case GPXOutputActionEnum.DeviceFault:
                                    if (IsPolaritySupported &&
                                        gpxConfig.Polarity == GPXPolarity.Inverted)
                                    {
                                        editGeneral = DEVICE_FAULT_REVERSED;
                                    }
                                    else
                                    {
                                        editGeneral = DEVICE_FAULT;
                                    }
                                    break;
                                case GPXOutputActionEnum.InputMonitoring:
                                    if (IsPolaritySupported &&
                                        gpxConfig.Polarity == GPXPolarity.Inverted)
                                    {
                                        editGeneral = INPUT_MONITORING_REVERSED;
                                    }
                                    else
                                    {
                                        editGeneral = INPUT_MONITORING;
                                    }

                                    // Packs the input targets into one int with ToBitwise, the
                                    // counterpart of the GetBits read in initGPXPinViewModel.
                                    editType = gpxConfig.TargetInputs.Select(i => i.Value).ToBitwise<int>();
                                    break;
                                case GPXOutputActionEnum.LoadMonitoring:
                                    if (IsPolaritySupported &&
                                        gpxConfig.Polarity == GPXPolarity.Inverted)
                                    {
                                        editGeneral = LOAD_MONITORING_REVERSED;
                                    }
                                    else
                                    {
                                        editGeneral = LOAD_MONITORING;
                                    }

                                    // Null speaker targets are packed as false, so bit positions
                                    // stay aligned with speaker order.
                                    editType = gpxConfig.TargetSpeakers.Select(i => i.Value ?? false).ToBitwise<int>();
                                    break;
                                case GPXOutputActionEnum.ExternalBlink:
                                    editGeneral = EXTERNAL_BLINK;
                                    break;
                                default:
                                    editGeneral = NONE;
                                    break;
                            }
                            break;
                        case GPXInputModeEnum.None:
                            editGeneral = NONE;
                            break;
                        case GPXInputModeEnum.DC5Volt:
                            editGeneral = DC5_VOLT;
                            break;
                        case GPXInputModeEnum.Ground:
                            editGeneral = GROUND;
                            break;
                    }

                    // All three states are written for the pin, including those its mode does not
                    // use, so stale data from a previous mode is replaced.
                    general.EditableState = editGeneral;
                    type.EditableState = editType;
                    gpi.EditableState = editMode;
                }
            }

            // Changed is cleared without a reload, so the list keeps the values the user entered
            // rather than re-reading them from the device.
            m_applying = false;
            Changed = false;
        }
    }
}
