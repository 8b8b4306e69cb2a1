/*
 * Builds a signal-processing line that owns a SourceSelector and a level meter, and offers the
 * sources of the enclosing InputSource as grouped wrappers. The constructor wires everything up:
 * it adds the selector and meter, groups the input's sources by kind, and subscribes to source and
 * Dante configuration changes. Those change handlers call RefreshAvailableSourcesActiveStatus,
 * which marks each wrapper active or inactive. The meter follows whichever source the selector
 * currently has active, by moving its subscription to that source's VRms. DisposeComponents
 * removes the handlers and disposes the wrappers before the base disposal runs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Extensions;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Interfaces;
using DalroVio.Globalization;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.Flexa 
{
    public class SourceSelectorSignalProcessingLine : SignalProcessingLine, IProvideAvailableSourcesWrappers
    {
        private bool m_isReservedForZone;
        
        /// <summary>
        /// Setting this writes -1 into the manual source's EditableState when true and 0 when
        /// false. Setting the value it already holds returns early, so it neither writes again nor
        /// raises PropertyChanged.
        /// </summary>
        public bool IsReservedForZone
        {
            get => m_isReservedForZone;
            set
            {
                if (m_isReservedForZone == value) return;
                m_isReservedForZone = value;

                if(m_isReservedForZone)
                {
                    SourceSelector.ManualSource.EditableState = -1;
                }
                else
                {
                    SourceSelector.ManualSource.EditableState = 0;
                }

                OnPropertyChanged();
            }
        }

        public SourceSelector SourceSelector { get; private set; }

        /// <summary>
        /// The level meter of the line: the RMS level of the source it plays.
        /// </summary>
        public Components.FlexaMeter Meter { get; private set; }

        /// <summary>
        /// The source whose VRms this line is currently subscribed to, so the handler can be
        /// removed from that same source when the active source changes.
        /// </summary>
        private ISignalSource m_meteredSource;

        /// <summary>
        /// Only ActiveSource changes matter here. The handler is detached from the old source
        /// before attaching to the new one, so the meter never follows a source that is no longer
        /// active. With no active source, or one without VRms, the meter is reset to its default
        /// state.
        /// </summary>
        private void SourceSelector_ActiveSourceChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(SourceSelector.ActiveSource))
                return;

            if (m_meteredSource?.VRms != null)
                m_meteredSource.VRms.PropertyChanged -= ActiveSourceLevel_PropertyChanged;
            m_meteredSource = SourceSelector.ActiveSource;
            if (m_meteredSource?.VRms != null)
                m_meteredSource.VRms.PropertyChanged += ActiveSourceLevel_PropertyChanged;
            Meter.UpdateRemoteState(m_meteredSource?.VRms?.RemoteState ?? Meter.StateDetails.Default);
        }

        /// <summary>
        /// Forwards every RemoteState change of the metered source's VRms into the meter.
        /// </summary>
        private void ActiveSourceLevel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Meter.RemoteState) && m_meteredSource?.VRms != null)
                Meter.UpdateRemoteState(m_meteredSource.VRms.RemoteState);
        }

        /// <summary>
        /// Delegates to the main constructor with a null component list.
        /// </summary>
        public SourceSelectorSignalProcessingLine(string blockId, IComponentContainer parent, int numInput = 1, int numOutput = 1): this(blockId,null,parent,numInput,numOutput) { }
        public SourceSelectorSignalProcessingLine(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, int numInput = 1, int numOutput = 1) : base(blockId, components, parent,numInput, numOutput)
        {
            // Subscribed first so that any later GlobalIndex change reaches the selector, which
            // starts with the line's current index.
            PropertyChanged += OnSourceSelectorSignalProcessingLinePropertyChanged;

            SourceSelector = new SourceSelector("SourceSelector", null, this){ GlobalIndex = GlobalIndex };
            AddBlock(SourceSelector);
            // The meter starts at -60.0 and is hidden when the root model implements
            // IHideInputMeterWhenSignalNotPresent.
            Meter = new Components.FlexaMeter(this, new StateDetails<double>(-60.0), "Meter")
            {
                IsVisible = !(RootEntity?.Model is Interfaces.IHideInputMeterWhenSignalNotPresent)
            };
            AddComponent(Meter);
            // Hooked only after Meter is assigned, because the handler writes to Meter.
            SourceSelector.PropertyChanged += SourceSelector_ActiveSourceChanged;
            
            var inputSource = this.ParentOrDefault<InputSource>();
            // Without an InputSource ancestor, the constructor stops here. AvailableSources stays
            // null, and no source or Dante handlers are attached.
            if (inputSource == null) return;

            var danteSourceWrappers = inputSource
                                    .SourceGroups
                                    .OfType<DigitalSourceGroup>()
                                    .SelectMany(x => x.Sources)
                                    .Select<DigitalSignalSource, BaseSourceWrapper>(x => new DanteSourceWrapper(x)).ToList();
            var usbSourceWrappers = inputSource.SourceGroups
                                  .OfType<USBSourceGroup>()
                                  .SelectMany(x => x.Sources)
                                  .Select<ISignalSource, BaseSourceWrapper>(x => new SourceWrapper(x)).ToList();
            var aes3SourceWrappers = inputSource.SourceGroups
                                   .OfType<AES3SourceGroup>()
                                   .SelectMany(x => x.Sources)
                                   .Select<ISignalSource, BaseSourceWrapper>(x => new SourceWrapper(x)).ToList();
            var analogSourceWrappers = inputSource.SourceGroups
                                     .OfType<AnalogSourceGroup>()
                                     .SelectMany(x => x.Sources)
                                     .Select<ISignalSource, BaseSourceWrapper>(x => new SourceWrapper(x)).ToList();

            // Groups are added in the order Dante, AES3, USB, Analog, not in the order the lists
            // above are built. A kind with no sources gets no group.
            var sourceGroups = new List<BaseSourceWrapper>();

            if (danteSourceWrappers.Count > 0)
            {
                // The digital group is labelled AES67 only when the model supports AES67 but not
                // Dante. In every other case it is labelled Dante.
                var danteGroupLabel = RootEntity?.Model is ISupportAes67Source aes67Models && aes67Models is not ISupportDanteSource
                    ? LocalizationManager.GetResource<string>(AudioCommonTextKeys.Aes67)
                    : LocalizationManager.GetResource<string>(AudioCommonTextKeys.Dante);

                sourceGroups.Add(new SourceGroupWrapper(danteGroupLabel, danteSourceWrappers));
            }

            if (aes3SourceWrappers.Count > 0)
            {
                var aes3GroupLabel = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Aes3);

                sourceGroups.Add(new SourceGroupWrapper(aes3GroupLabel, aes3SourceWrappers));
            }

            if (usbSourceWrappers.Count > 0)
            {
                var usbGroupLabel = LocalizationManager.GetResource<string>(AudioCommonTextKeys.USB);

                sourceGroups.Add(new SourceGroupWrapper(usbGroupLabel, usbSourceWrappers));
            }

            if (analogSourceWrappers.Count > 0)
            {
                var analogGroupLabel = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Analog);

                sourceGroups.Add(new SourceGroupWrapper(analogGroupLabel, analogSourceWrappers));
            }

            // Entry with a null source, always placed last. RefreshAvailableSourcesActiveStatus
            // always marks it active because its Source is null.
            sourceGroups.Add(new SourceWrapper(null) { ViewModelGroupId = inputSource.ViewModelGroupId});

            AvailableSources = sourceGroups.AsReadOnly();

            // Any EditableState change on a selector source can change which wrappers are taken,
            // so each one triggers a refresh.
            foreach(var item in SourceSelector.Sources)
            {
                item.Source.PropertyChanged += Source_PropertyChanged;
            }

            if (RootEntity is Flexa deviceModel)
            {
                if (deviceModel.Dante != null)
                {
                    deviceModel.Dante.Configuration.PropertyChanged += Configuration_PropertyChanged;
                }
            }

            RefreshAvailableSourcesActiveStatus();
        }

        /// <summary>
        /// Runs a full refresh whenever a selector source's EditableState changes.
        /// </summary>
        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<bool>.EditableState))
            {
                RefreshAvailableSourcesActiveStatus();
            }
        }

        /// <summary>
        /// Re-evaluates every wrapper whenever the Dante configuration's RemoteState changes.
        /// </summary>
        private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DanteConfiguration.Configuration.RemoteState))
            {
                RefreshAvailableSourcesActiveStatus();
            }
        }

        private void OnSourceSelectorSignalProcessingLinePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(GlobalIndex))
            {
                if (SourceSelector != null)
                {
                    SourceSelector.GlobalIndex = GlobalIndex;
                }
            }
        }

        /// <summary>
        /// Handlers are detached and the wrappers disposed before base disposal. AvailableSources
        /// may be null when no InputSource was found, hence the empty fallback.
        /// </summary>
        protected override void DisposeComponents()
        {
            var sourceSelector = SourceSelector;
            if (sourceSelector != null)
            {
                foreach (var item in sourceSelector.Sources)
                {
                    item.Source.PropertyChanged -= Source_PropertyChanged;
                }
            }

            if (RootEntity is Flexa deviceModel)
            {
                if (deviceModel.Dante != null)
                {
                    deviceModel.Dante.Configuration.PropertyChanged -= Configuration_PropertyChanged;
                }
            }

            foreach(var item in AvailableSources ?? Enumerable.Empty<BaseSourceWrapper>())
            {
                item.Dispose();
            }

            base.DisposeComponents();
        }

        public IReadOnlyList<BaseSourceWrapper> AvailableSources { get; }

        /// <summary>
        /// A wrapper with a source is active only if no selector source currently holds it as its
        /// EditableState and its alarm severity is NONE. For example, if one of two selector slots
        /// has source S as its EditableState, the wrapper for S becomes inactive, while unused
        /// sources without alarms stay active. Every wrapper yielded by GetSourceWrappersRecursive
        /// over AvailableSources is updated on each call.
        /// </summary>
        public void RefreshAvailableSourcesActiveStatus()
        {
            var sourceSelector = SourceSelector;
            if (sourceSelector == null) return;

            foreach (var sourceWrapper in AvailableSources.GetSourceWrappersRecursive())
            {
                sourceWrapper.IsActive = sourceWrapper.Source == null || 
                                         (
                                             sourceSelector.Sources.All(x => x.Source.EditableState != sourceWrapper.Source) &&
                                             sourceWrapper.Source.GetSourceAlarmSeverity() == AlarmSeverity.NONE
                                         );
            }
        }
    }
}
