/*
 * Implements the editable input equalizer layer, which holds up to 32 dual raised cosine filters.
 * Their generated ids fall in a block of 32 chosen by the layer's position in the equalizer.
 * Switching to graphical mode clears the layer and fills it with 30 peaking filters at fixed
 * frequencies, after checking that the equalizer-wide limit can take them. GetStatus saves the
 * mode, the ordered id list and each filter's status keyed by id. SetStatus rebuilds the layer
 * from these, moving ids into this layer's block when the status is a replacement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Groups;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.InputEqualizer
{
    public partial class InputEqualizerEditableLayer : InputEqualizerLayer, IDualRaisedCosineLayer
    {
        #region Constants and readonly

        /// <summary>The graphical EQ frequencies array</summary>
        private static readonly double[] m_GraphicalEQFrequencies = { 25, 31, 39, 49, 62, 78, 99, 125, 158, 199, 250, 315, 397, 500, 630, 794, 1000, 1258, 1587, 1990, 2505, 3150, 3970, 5005, 6300, 7940, 10010, 12590, 15850, 19950 };

        /// <summary>
        /// Every graphical filter starts flat at a gain of 0 with a slope of 0.33.
        /// </summary>
        private const double DEFAULT_GAIN = 0.0;
        private const double DEFAULT_SLOPE = 0.33;
        #endregion

        #region InputEqualizerLayer abstraction implementation

        protected override bool GetIsChildrenStatusHost()
        {
            return true;
        }

        public int RelativeIndex => Equalizer.Layers.IndexOf(this);

        protected override IReadOnlyComponent<LayerMode> CreateModeComponent()
        {
            // The mode value lives in the equalizer's state details for the layer mode descriptor;
            // this layer only reads it, and SetMode writes through ReferenceComponent.
            return new ReadOnlyComponent<LayerMode>(this, ((DalroVio.Audio.Models.Equalizers.Equalizer)Equalizer).GetStateDetails<EnumerableStateDetails<LayerMode>>(LayerModeStateDescriptor.Instance));
        }

        public override bool SetMode(LayerMode value)
        {
            return SetMode(value, true);
        }

        /// <summary>
        /// With initialize false, the mode changes without filters being removed or added.
        /// SetStatus relies on this so that saved filters are restored instead of the graphical
        /// defaults.
        /// </summary>
        protected bool SetMode(LayerMode value, bool initialize)
        {
            // Setting the mode the layer already has does nothing and returns false.
            if (Mode.EditableState != value)
            {
                if (value == LayerMode.Graphical && !CanBeGraphical())
                {
                    return false;
                }

                // The snapshot is taken before removal so the filters can still be disposed after
                // RemoveAllFilters empties the layer.
                var allFilters = Filters.ToArray();

                if (initialize)
                {
                    RemoveAllFilters();
                }

                foreach (var filter in allFilters.OfType<IDisposable>())
                {
                    filter.Dispose();
                }

                ((ReadOnlyComponent<LayerMode>)Mode).ReferenceComponent.EditableState = value;
                
                if (initialize)
                {
                    // Only graphical mode adds filters; any other mode leaves the layer empty.
                    InitializeLayerByMode();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Example: a layer with 10 filters is 20 short, so it can become graphical only if the
        /// equalizer total plus 20 stays within 256. With 30 or more filters the equalizer is not
        /// asked.
        /// </summary>
        public override bool CanBeGraphical()
        {
            //get the number of EQ frequencies that are missing
            var missingFiltersCount = m_GraphicalEQFrequencies.Length - Filters.Count();

            //if there are missing frequencies, check if we can add theme to the layer
            return missingFiltersCount <= 0 || ((InputEqualizer) Equalizer).CanAddFilters(missingFiltersCount);
        }

        private void InitializeLayerByMode()
        {
            // The layer is graphical
            if (Mode.EditableState == LayerMode.Graphical)
            {
                // Add all the filters from the graphical standard
                foreach (var frequency in m_GraphicalEQFrequencies)
                {
                    // SetMode has already emptied the layer, so the 30 additions stay under the
                    // 32-filter layer limit; each one gets an id from GenerateFilterId.
                    var filter = Add(DualRaisedCosineShelfType.Peaking);
                    filter.FrequencyA.EditableState = frequency;
                    filter.GainA.EditableState = DEFAULT_GAIN;
                    filter.SlopeA.EditableState = DEFAULT_SLOPE;
                }
            }
        }
        #endregion
        #region Methods

        /// <summary>Check if a filter can be added to the layer</summary>
        /// <returns><c>True</c> if the filter can be added</returns>
        public virtual bool CanAddFilter()
        {
            // The limit of 32 per layer matches the value passed to the base constructor and the
            // size of each id block.
            return Filters.Count() < 32;
        }

        public bool CanAddFilters(int filtersCount)
        {
            return Filters.Count() + filtersCount <= 32;
        }

        public bool TryAdd(uint id, DualRaisedCosineShelfType type, out DualRaisedCosineShelfFilter filter)
        {
            // Unlike the Add overloads, TryAdd also rejects an id used by any input layer of the
            // equalizer; IsIdAvailable throws if the layer is not attached yet.
            if (CanAddFilter() && IsIdAvailable(id))
            {
                filter = InnerAdd(id, type);
                return true;
            }

            filter = null;
            return false;
        }

        public DualRaisedCosineShelfFilter Add(DualRaisedCosineShelfType type)
        {
            if (CanAddFilter())
            {
                var id = GenerateFilterId();

                return InnerAdd(id, type);
            }

            return null;
        }

        /// <summary>
        /// The given id is used as it is, without the availability check that TryAdd makes.
        /// </summary>
        public DualRaisedCosineShelfFilter Add(uint originalId, DualRaisedCosineShelfType type)
        {
            if (CanAddFilter())
            {
                return InnerAdd(originalId, type);
            }

            return null;
        }

        /// <summary>
        /// The shelf type is ignored; only the layer's filter count decides.
        /// </summary>
        bool IDualRaisedCosineLayer.CanAddFilter(DualRaisedCosineShelfType type)
        {
            return CanAddFilter();
        }

        protected virtual DualRaisedCosineShelfFilter GenerateFilter(uint id)
        {
            return new DualRaisedCosineShelfFilter(id);
        }

        public virtual bool Remove(DualRaisedCosineShelfFilter filter)
        {
            return base.Remove(filter);
        }

        bool IDualRaisedCosineLayer.Remove(IDualRaisedCosineShelfFilter filter)
        {
            return Remove((DualRaisedCosineShelfFilter) filter);
        }

        IDualRaisedCosineShelfFilter IDualRaisedCosineLayer.Add(DualRaisedCosineShelfType type)
        {
            return Add(type);
        }
        
        /// <summary>Remove all the filters present in the layer</summary>
        /// <returns>Number of filters removed</returns>
        public int RemoveAllFilters()
        {
            var removed = 0;

            // The loop runs over a copy because Remove changes Filters; only removals that report
            // success are counted.
            foreach (DualRaisedCosineShelfFilter filter in Filters.ToArray())
            {
                if (Remove(filter))
                {
                    removed++;
                }
            }

            return removed;
        }

        #endregion

        /// <summary>
        /// Ids for the layer at index k start at k*32. With index 1 and used ids 32, 33 and 35, the
        /// sorted scan finds the first gap, 34, at position 2. With used ids 32 and 33 there is no
        /// gap, and the result is 32 + 2 = 34.
        /// </summary>
        protected override uint GenerateFilterId()
        {
            var usedIds = new List<uint>();
            var layerIndex = GetIndex();

            // Add all the used ids
            foreach (var f in Filters)
            {
                usedIds.Add(GetId(f));
            }

            usedIds.Sort();

            var firstId = (uint)(layerIndex * 32);
            var availableId = firstId + (uint)usedIds.Count;            // The id integer value if no ids are free between 'firstId' and 'firstId + usedIds.Count'

            for (var i = 0; i < usedIds.Count; i++)
            {
                if (i + firstId != usedIds[i])
                {
                    // We found an available id between 'firstId' and 'firstId + usedIds.Count'
                    availableId = (uint)i + firstId;
                    break;
                }
            }

            return availableId;
        }
        #region EditableObject<InputEqualizerLayerStatus> abstraction implementation

        public override BaseStatus GetStatus(StatusOperation operation)
        {
            var status = new BaseStatus { Id = StatusHelper.GetContainerFullName(this) };

            // The device family id is recorded only when the equalizer's parent is an
            // IAdvancedGroup.
            if (Equalizer.Parent is IAdvancedGroup group)
            {
                status.Registry.Add("DeviceFamilyId", ((IEntity)group).Model.DeviceFamily.ID);
            }

            var filtersArray = new List<uint>();

            foreach (InputEqualizerEditableFilter editableFilter in Filters)
            {
                filtersArray.Add(editableFilter.Id);
            }

            status.Registry["Mode"] = (byte)Mode.EditableState;
            // Ids are stored in filter order; SetStatus reads this list to rebuild the filters in
            // the same order.
            status.Registry["Filters"] = filtersArray.ToArray();

            // Save the statuses of the filters
            foreach (InputEqualizerEditableFilter filter in Filters)
            {
                // Each filter's status is keyed by "id" plus the filter's id, which is the key
                // SetStatus looks up with the saved id.
                status.Registry["id" + filter.Id] = filter.GetStatus(operation);
            }

            return status;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus(status, operation);

            // Filters are cleared before the mode is set, so the snapshot SetMode takes is empty
            // and nothing else is disposed there.
            RemoveAllFilters();

            if (status.Registry.TryGetValue("Mode", out var modeStatus))
            {
                // The mode is changed without initialization, so no graphical defaults are added;
                // if there is no "Mode" entry, the current mode stays.
                SetMode((LayerMode)modeStatus, false);
            }

            if (status.Registry.TryGetValue("Filters", out var filterIdsStatus))
            {
                foreach (var id in ((uint[]) filterIdsStatus))
                {
                    uint newIndex;

                    // Example of the remapping: saved id 37, which is slot 5 of layer 1, restored
                    // into the layer at index 2 becomes 5 + 64 = 69.
                    if (status.Replace)
                    {
                        // The status was replaced, so we need to update
                        // the id computing the associated index if exists.
                        // The filters id starts from 0, so the index is simply the id without the offset
                        newIndex = id % 32u + (uint)(GetIndex() * 32);
                    }
                    else
                    {
                        newIndex = id;
                    }

                    // Add the filter
                    TryAdd(newIndex, DualRaisedCosineShelfType.High, out _);

                    // Get the added filter
                    if (Filters.FirstOrDefault(f => ((InputEqualizerEditableFilter)f).Id == newIndex) is InputEqualizerEditableFilter equalizerFilter)
                    {
                        // The nested status is read with the saved id, not newIndex, because
                        // GetStatus keyed it by the id the filter had then. If TryAdd failed
                        // because another layer uses the id, the lookup above finds nothing and
                        // this entry is skipped.
                        var filterStatusObject = status.Registry["id" + id];

                        var nestedStatus = filterStatusObject as BaseStatus;

                        // A stored value that is not a BaseStatus is wrapped under the "buf" key,
                        // so the filter's SetStatus still receives a BaseStatus.
                        if (nestedStatus == null)
                        {
                            nestedStatus = new BaseStatus();
                            nestedStatus.Registry["buf"] = filterStatusObject;
                        }

                        equalizerFilter.SetStatus(nestedStatus, operation);
                    }
                }
            }
        }
        #endregion
        #region IResetable abstraction implementation

        public override void Reset()
        {
            // Reset only removes the filters; the mode is left unchanged.
            RemoveAllFilters();
        }
        #endregion

        #region Constructor

        /// <summary>
        /// 32 is the per-layer filter limit passed to the base layer.
        /// </summary>
        public InputEqualizerEditableLayer() : base(32)
        {

        }
        #endregion
    }
}
