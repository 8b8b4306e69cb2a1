/*
 * Implements the input-path equalizer of a Flexa processing line: it starts with three dynamic
 * layers built with a filters-per-layer value of 32, and it can also hold read-only layers that
 * mirror layers of group or zone equalizers. LinkLayers and UnLinkLayers add and remove these
 * mirrors, and TryGetReadOnlyLayer finds a mirror by its source layer. Status recall is checked by
 * CheckBaseStatusData, then SetStatus clears the dynamic layers and applies the status only when
 * the root model supports advanced EQ, a flag fixed at construction. GetOthersEq collects the
 * equalizers of other input lines tied to speakers and attaches speaker handlers, which
 * DisposeComponents detaches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Entities.Groups;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.Blocks.Zones;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Extensions;
using Component = DalroVio.Entities.Components.Base.Component<double>;
using Equalizer = DalroVio.Audio.Common.Equalizers.Equalizer;
using DalroVio.Audio.Common.Components;

using ILayer = DalroVio.Audio.Common.Equalizers.Interfaces.ILayer;
using IComponent = DalroVio.Entities.Components.IComponent;
namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Input equalizer.
    /// </summary>
    public class InputEQ : ActivableEqualizer, IInputEqualizer, IProvideShading, ISupportBaseStatusValidation
    {
        /// <summary>
        /// GetStateDetailsInternal checks this table first, so MaxFiltersReachable is answered here
        /// and every other id goes to the base class.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            { Equalizer.CapabilitiesEnum.MaxFiltersReachable, new Int32StateDetails(10, 10, null, 1) }
        };
        
        /// <summary>
        /// Read once in the constructor and never changed, so a model that lacks advanced EQ keeps
        /// this false for the lifetime of the instance.
        /// </summary>
        private readonly bool m_isAdvEqSupported;

        /// <inheritdoc />
        public IEditableComponent<double> ProvideShading => this.ParentOrDefault<InputProcessingLine>()?.Shading.Shading;

        /// <summary>
        /// Initializes a new instance of the <see cref="InputEQ"/> class.
        /// </summary>
        /// <param name="blockId">Block identifier.</param>
        /// <param name="parent">Parent component.</param>
        public InputEQ(string blockId, IComponentContainer parent, Gain gain, Delay delay, Enable delayEnable, Polarity polarity)
            : base(blockId, parent, gain, delay, delayEnable, polarity)
        {
            ContextTag = "Input Equalizer";

            // Always 3 layers.
            for (int i = 0; i < 3; i++)
            {
                // Each layer gets the index i as its id, under the "Layers." id prefix. This gives
                // layers 0, 1 and 2, and Layers[0] is the one the filter helpers below cast to
                // Layer.
                this.Add(new inputEqLayer("Layer ", "Layers.", i, null, 32, this));
            }
            
            // If RootEntity is null when the constructor runs, the flag below is false, and
            // SetStatus will then clear layers without recalling any status.
            var rootEntity = RootEntity;
            this.m_isAdvEqSupported = rootEntity != null && rootEntity.Model is ISupportAdvancedEq;
        }

        /// <summary>
        /// Appends the given number of shelf filters of one fixed type to the first layer. A count
        /// of zero or less adds nothing.
        /// </summary>
        public void GenerateFiltersForPaths(int filters)
        {
            for (var i = 0; i < filters; i++)
            {
                ((Layer)Layers[0]).Add(DualRaisedCosineShelfType.LowCutInvRelGrave2);
            }
        }

        /// <inheritdoc />
        protected override string GetEqualizerName()
        {
            // The name is the same whether or not the model supports advanced EQ.
            return "AdvEq";
        }

        /// <inheritdoc />
        /// <summary>
        /// Merge target layer into a source layer.
        /// </summary>
        /// <param name="sourceLayer">Source layer.</param>
        /// <param name="destinationLayer">Destination layer.</param>
        public bool LinkLayers(ILayer sourceLayer, Layer destinationLayer)
        {
            // CanLink admits only layers from group or zone equalizers, so the default branch of
            // CreateAsReadOnly, which returns null, is never reached from here.
            if (CanLink(sourceLayer))
            {
                // A source layer that is already mirrored makes the call throw rather than return
                // false, so callers must check before linking the same layer again.
                if (ContainsReadOnlyLayer(sourceLayer))
                {
                    throw new InvalidOperationException("The same input equalizer layer cannot be merged twice");
                }

                // No layer index table is passed, so the mirror is built with a null table.
                var readOnlyLayer = CreateAsReadOnly(sourceLayer, destinationLayer, null);

                Add(readOnlyLayer);
                // The mirror is added to Layers before it is initialized, so it already belongs to
                // this equalizer while its initialization runs.
                readOnlyLayer.Initialize();

                return true;
            }
            return false;
        }

        /// <summary>
        /// Reset target layer to standard dynamic layer.
        /// </summary>
        /// <param name="sourceLayer">Source layer.</param>
        public bool UnLinkLayers(ILayer sourceLayer)
        {
            if (this.ContainsReadOnlyLayer(sourceLayer))
            {
                // The lookup result is not checked because ContainsReadOnlyLayer has just found a
                // match, so readOnlyLayer is non-null here.
                this.TryGetReadOnlyLayer(sourceLayer, out var readOnlyLayer);

                // ToList takes a snapshot of the reference layer's filters before their flags
                // change. Only shelf filters of this type have their flags reset, and other filter
                // types are left as they are.
                foreach (var filter in readOnlyLayer.ReferenceLayer.Filters.ToList().OfType<DualRaisedCosineShelfFilter>())
                {
                    filter.Flags.EditableState = 0;
                }
                
                // The mirror is removed only after its reference filters have been reset, and the
                // source layer itself is not touched.
                this.Remove(readOnlyLayer);

                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Obtain a new instance of <see cref="ILayer"/> to represent layer equalizer inside the current equalizer Model.
        /// </summary>
        /// <param name="layer">Origin layer</param>
        /// <param name="destinationLayer">Destination.</param>
        /// <param name="table">Layer index table</param>
        /// <returns></returns>
        private ReadOnlyLayer CreateAsReadOnly(ILayer layer, Layer destinationLayer,
            IDictionary<uint, uint> table)
        {
            // The mirror class is picked by the kind of equalizer that owns the source layer. A
            // group mirror gets a filters-per-layer value of 32 and a zone mirror 4, each with an
            // identifier generated from "group" or "zone".
            switch (layer.Equalizer)
            {
                case IGroupEqualizer _:
                    return new Groups.InputReadonlyGroupLayer(
                        layer,
                        destinationLayer,
                        GenerateLayerIdentifier("group"),
                        null,
                        table,
                        32,
                        this
                    );
                
                case IZoneEqualizer _:
                    return new InputReadonlyZoneLayer(
                        layer,
                        destinationLayer,
                        GenerateLayerIdentifier("zone"),
                        table,
                        4,
                        this
                    );
                
                default:
                    return null;
            }
        }

        /// <summary>
        /// Because it reuses TryGetReadOnlyLayer, this counts a layer as linked if either a group
        /// mirror or a zone mirror points to it.
        /// </summary>
        private bool ContainsReadOnlyLayer(ILayer layer)
        {
            return TryGetReadOnlyLayer(layer, out _);
        }

        private bool TryGetReadOnlyLayer(ILayer layer, out ReadOnlyLayer readOnlyLayer)
        {
            // LinkSourceLayer is compared by reference. Group mirrors are searched before zone
            // mirrors, and the first match wins.
            var groupMap = Layers.OfType<Groups.InputReadonlyGroupLayer>()
                .Where(l => l.LinkSourceLayer == layer);

            foreach (var item in groupMap)
            {
                readOnlyLayer = item;
                return true;
            }

            var zoneMap = Layers.OfType<InputReadonlyZoneLayer>()
                .Where(l => l.LinkSourceLayer == layer);

            foreach (var item in zoneMap)
            {
                readOnlyLayer = item;
                return true;
            }

            // No mirror of either kind points to the layer, so the out value is null.
            readOnlyLayer = null;
            return false;
        }

        /// <summary>
        /// Check link capability.
        /// </summary>
        /// <param name="layer">Source layer.</param>
        public bool CanLink(ILayer layer)
        {
            // CanAddFilters returns true for every count, so the result depends only on the kind
            // of equalizer that owns the source layer.
            return (layer.Equalizer is IGroupEqualizer || layer.Equalizer is IZoneEqualizer)
                && CanAddFilters(layer.Filters.Count);
        }

        /// <summary>
        /// Check generic capacity.
        /// </summary>
        /// <param name="filtersCount">Amount of filters to use.</param>
        public bool CanAddFilters(int filtersCount)
        {
            // Returns true for any count, including zero or negative values.
            return true;
        }

        /// <inheritdoc />
        public override ICapabilityBag GetCapabilityInfo(Enum capabilityType)
        {
            ICapabilityBag capBag = null;

            // Reports LinkAble as available with no parameters.
            if (capabilityType is CapabilitiesEnum && ((Equalizer.CapabilitiesEnum)capabilityType) == Equalizer.CapabilitiesEnum.LinkAble)
            {
                capBag = new CapabilityBag
                {
                    Type = capabilityType,
                    Available = true
                };
            }

            // CancelAvailable is also reported as available, and its bag additionally carries a
            // "filters" list built below.
            if (capabilityType is CapabilitiesEnum && ((Equalizer.CapabilitiesEnum) capabilityType) == Equalizer.CapabilitiesEnum.CancelAvailable)
            {
                capBag = new CapabilityBag
                {
                    Type = capabilityType,
                    Available = true
                };

                List<Filter> filtersCloned = new List<Filter>();
                // Each CancelAvailable query returns ten new shelf filters, with ids "0" to "9",
                // built against Layers[0].
                for (int i = 0; i < 10; i++)
                {
                    DualRaisedCosineShelfFilter filter = new DualRaisedCosineShelfFilter(
                        i.ToString(), null, (Layer)Layers[0]);
                    filter.Initialize();
                    filtersCloned.Add(filter);
                }
               
                // Callers read the generated filters under the "filters" key.
                capBag.Parameters.Add("filters", filtersCloned);
            }

            // Any capability other than the two above, or any non-CapabilitiesEnum value, leaves
            // capBag null and is answered by the base class.
            return capBag ?? base.GetCapabilityInfo(capabilityType);
        }

        /// <inheritdoc />
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> stateDetails;
            // Same lookup as the static table: ids listed there are answered locally, and all
            // others go to the base implementation.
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

        /// <inheritdoc />
        /// <summary>
        /// Convenient custom status handler.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Recall)
        {
            // Validation runs before anything is changed, so a rejected status throws
            // InvalidDataException and leaves all layers untouched.
            if (CheckBaseStatusData(status) == BaseStatusData.BadData)
            {
                throw new InvalidDataException("Layers has invalid filters");
            }
            
            // Example: on a model without advanced EQ, a status whose filters all have "enable"
            // false passes the check. The dynamic layers are then emptied and base.SetStatus is
            // skipped, so the equalizer ends up with no filters. Read-only mirrors keep theirs.
            foreach (Layer layer in Layers)
            {
                if (layer is ReadOnlyLayer)
                {
                    continue;
                }
                
                // Clearing first means recalled filters replace the current ones instead of being
                // merged with them.
                layer.RemoveAllFilters();
            }

            if (m_isAdvEqSupported)
            {
                base.SetStatus(status, operation);
            }
        }

        /// <inheritdoc />
        public override Filter GenerateFilter(string filterId, Layer layer)
        {
            // Every generated filter is a dual raised cosine shelf, whatever the id or layer, and
            // it is initialized before being returned.
            var filter = new DualRaisedCosineShelfFilter(filterId, null, layer);
            filter.Initialize();
            return filter;
        }

        /// <inheritdoc />
        public override void Reset()
        {
            base.Reset();

            // Shading is reset only when the direct parent is an InputProcessingLine. Otherwise
            // only the base reset applies.
            var processLine = Parent as InputProcessingLine;
            if (processLine == null)
            {
                return;
            }

            var inputShading = processLine.Shading;
            // Each link in the chain is checked, because the shading block, its component or its
            // state details may be missing. The shading value is then set to its declared default.
            if (inputShading != null
                && inputShading.Shading != null
                && inputShading.Shading.StateDetails != null)
            {
                inputShading.Shading.EditableState = inputShading.Shading.StateDetails.Default;
            }
        }

        /// <inheritdoc />
        public override SimpleObservableCollection<EqualizerWrapper> GetOthersEq()
        {
            var othersEq = new SimpleObservableCollection<EqualizerWrapper>();

            // If RootEntity is null, the cast gives null, and an empty collection is returned.
            var flexa = (Flexa)RootEntity;
            var speakers = flexa?.Speakers;
            var processingLines = flexa?.InputProcessing?.ProcessingLines;

            if (flexa == null || speakers == null || processingLines == null)
            {
                return othersEq;
            }

            foreach (var speaker in speakers)
            {
                // Speakers with no ways are skipped entirely, which means they are not subscribed
                // to either.
                var first = speaker.Ways?.FirstOrDefault();
                if (first == null)
                {
                    continue;
                }

                var speakerIndex = speaker.GlobalIndex;
                foreach (var processingLine in processingLines.OfType<InputProcessingLine>()
                    .Where(x => x.GlobalIndex == speakerIndex))
                {
                    var eq = processingLine.Equalizer;
                    if (eq != this)
                    {
                        // A line that matches more than one speaker would have its equalizer added
                        // once for each match.
                        othersEq.Add(new EqualizerWrapper(eq, false, false, true));
                    }
                }

                // Removing before adding keeps one handler per speaker even when GetOthersEq is
                // called repeatedly.
                speaker.PropertyChanged -= speaker_PropertyChanged;
                speaker.PropertyChanged += speaker_PropertyChanged;
            }

            return othersEq;
        }

        private void speaker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to a speaker's Ways are relayed. They are raised on this equalizer
            // under the same property name, so listeners can rebuild the list.
            if (e.PropertyName == nameof(Speaker.Ways))
            {
                this.OnPropertyChanged(nameof(Speaker.Ways));
            }
        }

        protected override void DisposeComponents()
        {
            // Detaches from every speaker of the root, including speakers that GetOthersEq skipped
            // and never subscribed.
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

        /// <summary>
        /// Checks whether the provided status contains enabled filters that this model cannot handle.
        /// </summary>
        /// <param name="status">Status to check.</param>
        public BaseStatusData CheckBaseStatusData(BaseStatus status)
        {
            try
            {
                // When the model supports advanced EQ, nothing is inspected and the status is
                // always accepted.
                if (!m_isAdvEqSupported)
                {
                    // Walks entries whose keys start with "layers.", then nested entries whose
                    // keys start with "filters.", and rejects the status if any filter has a
                    // boolean "enable" that is true. Entries whose values are not BaseStatus are
                    // ignored.
                    var hasEnabledFilters = status.Registry
                        .Where(x => x.Key.StartsWith("layers."))
                        .Select(x => x.Value)
                        .OfType<BaseStatus>()
                        .Any(layerData => layerData.Registry
                            .Where(x => x.Key.StartsWith("filters."))
                            .Select(x => x.Value)
                            .OfType<BaseStatus>()
                            .Any(filterData => IDictionaryExtensions.TryGetValue<string, object, bool>(
                                filterData.Registry, "enable", out var enable) && enable));

                    if (hasEnabledFilters)
                    {
                        return BaseStatusData.BadData;
                    }
                }
            }
            catch
            {
                // Any exception during the walk, for example from a null status or registry, is
                // reported as bad data rather than thrown.
                return BaseStatusData.BadData;
            }

            return BaseStatusData.GoodData;
        }

        #region Layer Inner Classes

        /// <summary>
        /// A dynamic layer whose title is the user-given name of the speaker on its input line.
        /// </summary>
        private class inputEqLayer : DynamicLayer
        {
            /// <inheritdoc />
            public inputEqLayer(string blockDesc, string blockId, int? id, IEnumerable<IComponent> components,
                int filterPerLayer, IComponentContainer parent)
                : base(blockDesc, blockId, id, components, filterPerLayer, parent)
            {
            }

            /// <inheritdoc />
            public override void OnMainBlockInitializationsCompleted()
            {
                // The handler is attached only after the main block has finished initializing,
                // when the parent line's speaker can be reached. Removing it first prevents a
                // duplicate handler if this runs more than once.
                var spNameBlock = this.ParentOrDefault<InputProcessingLine>()?.Speaker?.SpeakerNameUser;
                if (spNameBlock != null)
                {
                    spNameBlock.PropertyChanged -= spkName_PropertyChanged;
                    spNameBlock.PropertyChanged += spkName_PropertyChanged;
                }
                
                base.OnMainBlockInitializationsCompleted();
            }

            private void spkName_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // A change to the speaker name's EditableState is raised as a Title change,
                // because Title is computed from that value.
                if (e.PropertyName == nameof(StringComponent.EditableState))
                {
                    this.OnPropertyChanged(nameof(Title));
                }
            }

            /// <inheritdoc />
            protected override void DisposeComponents()
            {
                // Detaches from the same speaker name component that
                // OnMainBlockInitializationsCompleted subscribed to, if it can still be reached.
                var spNameBlock = this.ParentOrDefault<InputProcessingLine>()?.Speaker?.SpeakerNameUser;
                if (spNameBlock != null)
                {
                    spNameBlock.PropertyChanged -= spkName_PropertyChanged;
                }

                base.DisposeComponents();
            }

            /// <inheritdoc />
            public override string Title => this.ParentOrDefault<InputProcessingLine>()?.Speaker?.SpeakerNameUser
                ?.EditableState;
        }

        #endregion

        #region IInputEqualizer impl

        /// <summary>
        /// Exposes the inherited Gain through the interface as an editable double component.
        /// </summary>
        IEditableComponent<double> IInputEqualizer.Gain => Gain;

        /// <summary>
        /// Exposes the inherited Delay in the same way.
        /// </summary>
        IEditableComponent<double> IInputEqualizer.Delay => Delay;
        #endregion
    }
}
