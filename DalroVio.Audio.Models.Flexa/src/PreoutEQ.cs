/*
 * Builds one speaker's pre-output biquad equalizer with a single layer. Filter slots are filled by
 * index: slot 0 is a custom FIR, slots 1 and 10 are crossovers, and every other slot is
 * parametric. Capability queries, state-details lookups and filter creation are answered here
 * first and otherwise passed to the base equalizer. Before a status is applied,
 * CheckBaseStatusData compares the incoming layer 0 registry with the filters this equalizer holds
 * and rejects any status that does not fit. The class also lists the other speakers' pre-output
 * equalizers and relays their Ways changes, unsubscribing before subscribing and detaching the
 * handlers again in DisposeComponents.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using static DalroVio.Entities.Components.Base.LockableRemoteableComponent;
using DalroVio.Entities.Components.Generic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;

using IComponent = DalroVio.Entities.Components.IComponent;
namespace DalroVio.Audio.Models.Flexa
{
    public partial class PreoutEQ : BiquadEqualizer, IPreoutputEqualizer, ISupportLockProcessArea, ISupportCustomImport, ISupportBaseStatusValidation
    {
        /// <summary>
        /// Static, so every instance shares it; GetStateDetailsInternal consults it before the base
        /// lookup.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>();

        public PreoutEQ(string blockId, IComponentContainer parent, Gain gain, Delay delay, Enable delayEnable, 
            Polarity polarity, int filterPerLayer)
            : base(blockId, parent, gain, delay, delayEnable, polarity)
        {
            ContextTag = "PreOutput Equalizer";
            
            // GetCapabilityInfo indexes Layers[0], so this layer must exist before capabilities
            // are queried.
            this.Add(new preOutEqLayer("Layer ", "Layers.", 0, null, filterPerLayer, this));
        }

        protected override string GetEqualizerName()
        {
            return "PreOut Eq";
        }

        public LockerComponent<string> LockingComponent { get; private set; }

        public FireableLockingComponent<string> LockingState { get; private set; }

        public LockingType TempLocking { get; set; }

        public override bool AddCustomFIRWrapperToLibrary(CustomFIRWrapper wrapper)
        {
            // Rounds each tap in place to 7 decimal places before the base stores the wrapper, so
            // the caller's array changes too; for example 0.123456789 becomes 0.1234568.
            for (var i = 0; i < wrapper.Taps.Length; i++)
            {
                wrapper.Taps[i] = Math.Round(wrapper.Taps[i], 7);
            }

            return base.AddCustomFIRWrapperToLibrary(wrapper);
        }

        public override ICapabilityBag GetCapabilityInfo(Enum capabilityType)
        {
            ICapabilityBag bag = null;
            // The two checks are independent; for any other capability the bag stays null and the
            // base answers.
            if (capabilityType is CapabilitiesEnum capEnum && capEnum == CapabilitiesEnum.CustomFIRLen255)
            {
                bag = new CapabilityBag
                {
                    Type = capabilityType,
                    Available = true
                };
            }

            if (capabilityType is CapabilitiesEnum enumType && enumType == CapabilitiesEnum.MaxMainFilterPerLayer)
            {
                // max filters are 10
                bag = new CapabilityBag
                {
                    Type = capabilityType,
                    Available = true
                };
                var filters = new List<Filter>();

                // Each call creates ten dual raised-cosine shelf filters with ids "0" to "9",
                // initializes them and collects them in the bag's filter list.
                for (int i = 0; i < 10; i++)
                {
                    // Each filter gets a null component list and a reference to the first layer;
                    // if Layers[0] is not a Layer, the as-cast passes null.
                    var dualRaisedCosineShelfFilter = new DualRaisedCosineShelfFilter(i.ToString(), null, (Layers[0] as Layer));
                    dualRaisedCosineShelfFilter.Initialize();
                    filters.Add(dualRaisedCosineShelfFilter);
                }
                // Callers read the generated filters from Parameters under the key "filters".
                bag.Parameters.Add("filters", filters);
            }

            return bag ?? base.GetCapabilityInfo(capabilityType);
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> stateDetails;
            // A registered entry wins over the base; if it is not an IStateDetails<T>, the as-cast
            // returns null instead of falling back to the base.
            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                stateDetails = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                stateDetails = base.GetStateDetailsInternal<T>(objectId);
            }

            return stateDetails;
        }

        public override Filter GenerateFilter(string filterId, Layer layer)
        {
            // The index is parsed from the text after the last dot, so "filters.10" gives 10 and
            // an LP crossover. Without a dot, LastIndexOf returns -1 and the whole id is parsed,
            // so "3" gives a parametric filter. A non-numeric suffix makes Convert.ToInt32 throw.
            var index = Convert.ToInt32(filterId.Substring(filterId.LastIndexOf('.')+1));
            Filter retValue;
            if (index == 0)
            {
                retValue = new CustomFIRFilter(filterId, null, layer) { DiscardExtraTapsOverMaximum = true };
            }
            else if (index == 1)
            {
                retValue = new CrossoverFilter(filterId, null, layer, CrossoverFilter.StateDetailsEnum.IsCrossoverFilter);
            }
            else if (index == 10)
            {
                retValue = new CrossoverFilter(filterId, null, layer, CrossoverFilter.StateDetailsEnum.LpFilter);
            }
            else
            {
                retValue = new ParametricFilter(filterId, null, layer);
            }

            // Every slot type is initialized here, so callers receive filters ready for use.
            retValue.Initialize();
            return retValue;
        }
        
        public override SimpleObservableCollection<EqualizerWrapper> GetOthersEq()
        {
            var toRet = new SimpleObservableCollection<EqualizerWrapper>();
            // A null root returns an empty collection, but a root that is not a Flexa makes the
            // direct cast throw.
            var root = (Flexa)RootEntity;
            var speakers = root?.Speakers;
            if (speakers == null) return toRet;
            foreach (var speaker in speakers)
            {
                // Only the first way of each speaker is examined. Speakers without ways are
                // skipped before the subscription below, so their Ways changes are not relayed.
                var way = speaker.Ways.FirstOrDefault();
                if (way == null)
                {
                    continue;
                }

                var preOutProcessingLine = way.Speaker?.PreoutProcessing;
                if (preOutProcessingLine != null)
                {
                    foreach (var eq in preOutProcessingLine.Blocks.OfType<PreoutEQ>())
                    {
                        // Excludes this equalizer so the list holds only the others.
                        if (eq != this)
                        {
                            toRet.Add(new EqualizerWrapper(eq, false, false, true));
                        }
                    }
                }

                // Removing before adding keeps one handler per speaker even when GetOthersEq is
                // called repeatedly.
                speaker.PropertyChanged -= speaker_PropertyChanged;
                speaker.PropertyChanged += speaker_PropertyChanged;
            }
            
            return toRet;
        }

        private void speaker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(Speaker.Ways))
            {
                return;
            }
            // Re-raised under this equalizer's own name, so listeners here learn of a Ways change,
            // after which GetOthersEq may return a different list.
            OnPropertyChanged(nameof(Speaker.Ways));
        }

        protected override void DisposeComponents()
        {
            // Detaches the handler from every current speaker before the base disposes the
            // components.
            var speakers = ((Flexa)RootEntity)?.Speakers;
            if (speakers != null)
            {
                foreach (var speaker in speakers)
                {
                    speaker.PropertyChanged -= speaker_PropertyChanged;
                }
            }
            base.DisposeComponents();
        }

        public bool CustomImport(string path, out bool validFormat, out string errorMessage)
        {
            return this.Import(path, out validFormat, out errorMessage);
        }

        /// <summary>
        /// Sets the status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="operation">The operation.</param>
        public override void SetStatus(BaseStatus status, StatusOperation operation = default)
        {
            // ExistingData means the status does not fit the current layers, so nothing reaches
            // the base; NoData lets it through.
            var statusValidation = CheckBaseStatusData(status);
            if (statusValidation == BaseStatusData.ExistingData)
                throw new InvalidDataException("Layers has invalid filters");
            base.SetStatus(status, operation);
        }

        public string CustomImportDialogFilter
        {
            get
            {
                // Yields the file-dialog filter "xml import file (*.xml)|*.xml".
                return string.Format("{0} (*{1})|*{1}", "xml import file", ".xml");
            }
        }

        public BaseStatusData CheckBaseStatusData(BaseStatus status)
        {
            try
            {
                // A missing key, a wrong cast or a null entry anywhere in this block throws; the
                // catch below turns it into ExistingData.
                var baseStatus = (BaseStatus)status.Registry["layers.0"];
                // The kind of each filter entry is judged by its keys: "samplingrate" marks a
                // custom FIR, "alignment" a crossover, and "type" a parametric filter.
                var filtersKey = baseStatus.Registry.Keys.Where(k => k.StartsWith("filters."));
                var filters = Layers.SelectMany(l => l.Filters).ToList();
                int activeOrBypassedFilters = 0;
                foreach (var filterKey in filtersKey)
                {
                    var filter = (BaseStatus)baseStatus.Registry[filterKey];
                    if (filter.Registry.ContainsKey("samplingrate"))
                    {
                        //custom fir filter check
                        if (((bool)filter.Registry["enable"]))
                        {
                            // An enabled FIR entry is accepted only if the current layers hold a
                            // CustomFIRFilter; disabled FIR entries are not checked.
                            if (filters.OfType<CustomFIRFilter>().Any())
                            {
                                continue;
                            }
                            return BaseStatusData.ExistingData;
                        }
                    }
                    else if (filter.Registry.ContainsKey("alignment"))
                    {
                        //cross filter check
                        bool cntnEnable = (bool)filter.Registry["enable"];
                        CrossoverFilterAlignment alignment = (CrossoverFilterAlignment)filter.Registry["alignment"];
                        // A crossover entry passes if it is disabled or the crossover's coercer
                        // leaves the alignment unchanged. First() throws when no CrossoverFilter
                        // exists, and that ends in the catch.
                        if (!cntnEnable || 
                            (filters.OfType<CrossoverFilter>().First().Alignment).StateDetails.Coercer.Coerce(alignment, null) == alignment)
                        {
                            continue;
                        }

                        return BaseStatusData.ExistingData;
                    }
                    else if (filter.Registry.ContainsKey("type"))
                    {
                        if ((bool)filter.Registry["enable"])
                        {
                            // Only enabled parametric entries count toward the limit below.
                            activeOrBypassedFilters++;
                        }
                    }
                }

                var filtersCount = filters.OfType<ParametricFilter>().Count();
                // For example, 9 enabled "type" entries against 8 ParametricFilters gives
                // ExistingData, while 8 or fewer passes.
                if (activeOrBypassedFilters > filtersCount)
                {
                    return BaseStatusData.ExistingData;
                }

                return BaseStatusData.NoData;
            }
            catch
            {
                return BaseStatusData.ExistingData;
            }
        }

        /// <summary>
        /// A layer whose Title tracks the user-editable name of the speaker that owns the enclosing
        /// pre-output line.
        /// </summary>
        private class preOutEqLayer : Layer
        {
            public preOutEqLayer(string blockDesc, string blockId, int? id, IEnumerable<IComponent> components, int filterPerLayer, IComponentContainer parent)
                : base(blockDesc, blockId, id, components, filterPerLayer, parent)
            {
            }

            public override void OnMainBlockInitializationsCompleted()
            {
                // Unsubscribing first prevents a duplicate handler if initialization completes
                // more than once.
                var spkName = this.ParentOrDefault<PreOutputProcessingLine>(null)?.Speaker?.SpeakerNameUser;
                if (spkName != null)
                {
                    spkName.PropertyChanged -= spkName_PropertyChanged;
                    spkName.PropertyChanged += spkName_PropertyChanged;
                }
                base.OnMainBlockInitializationsCompleted();
            }

            private void spkName_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName != nameof(StringComponent.EditableState))
                {
                    return;
                }

                // Only EditableState changes of the name raise a Title change.
                OnPropertyChanged(nameof(Title));
            }

            protected override void DisposeComponents()
            {
                var spkName = this.ParentOrDefault<PreOutputProcessingLine>(null)?.Speaker?.SpeakerNameUser;
                if (spkName != null)
                {
                    spkName.PropertyChanged -= spkName_PropertyChanged;
                }

                base.DisposeComponents();
            }

            /// <summary>
            /// Null when there is no enclosing line, speaker or name component.
            /// </summary>
            public override string Title => this.ParentOrDefault<PreOutputProcessingLine>(null)?.Speaker?.SpeakerNameUser?.EditableState;
        }

        private void SendGlobalLockConfig(bool value)
        {
            // Reads LockingState.EditableLocking, so LockingState must be set before this runs;
            // the block path and GetValidCode() are sent in the same command.
            InvokeCommand(new SetLockConfigCommand(
                   LockingOperation.NewGlobal,
                   GetBlockPath(),
                   LockingState.EditableLocking,
                   this.GetValidCode()));
        }
    }
}
