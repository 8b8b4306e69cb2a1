/*
 * Mirrors one reference layer as a layer of read-only filter copies. The constructor subscribes to
 * the reference layer's filter changes, and InitializeChildren copies its current filters. Each
 * copy gets an id from an optional association table if that id is still free in the equalizer;
 * otherwise the lowest unused id is generated. Reset and disable requests are ignored. OnRemoved
 * and disposal drop the subscription and the reference.
 */
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace DalroVio.Audio.Common.Equalizers
{
    public partial class ReadOnlyLayer : Layer, IReadOnlyLayer
    {
        #region Members
        /// <summary>
        /// Maps a reference filter's Index to the id wanted for its copy. Each entry is used once,
        /// and the table becomes null once it is empty.
        /// </summary>
        protected IDictionary<uint, uint> m_AssociationTable;
        #endregion

        #region Properties
        public Layer ReferenceLayer { get; private set; }
        ILayer IReadOnlyLayer.ReferenceLayer => ReferenceLayer;
        #endregion

        #region Constructors
        public ReadOnlyLayer(Layer referenceLayer, string blockDesc, IEnumerable<IComponent> components, IDictionary<uint, uint> table, int filterPerLayer, IComponentContainer parent) : base(blockDesc, blockDesc, components, filterPerLayer, parent)
        {
            this.ReferenceLayer = referenceLayer;
            m_AssociationTable = table;

            // Removed again in OnRemoved and DisposeComponents.
            ReferenceLayer.Filters.CollectionChanged += OnReferenceLayerFiltersCollectionChanged;
        }
        #endregion

        #region Methods

        protected override void InitializeChildren()
        {
            base.InitializeChildren();

            foreach (var item in ReferenceLayer.Filters)
            {
                AddAsReadOnly((Filter)item);
            }
        }

        /// <summary>
        /// For every action except Reset, copies of the old items are removed first and copies of
        /// the new items are then added. A Move therefore recreates the copy, which may give it a
        /// different id.
        /// </summary>
        private void OnReferenceLayerFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != NotifyCollectionChangedAction.Reset)
            {
                if (e.OldItems != null)
                {
                    foreach (Filter filter in e.OldItems)
                    {
                        ReadOnlyFilter readOnlyFilter;

                        if (TryGetReadOnlyFilter(filter, out readOnlyFilter))
                        {
                            Remove(readOnlyFilter);
                        }
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (Filter filter in e.NewItems)
                    {
                        AddAsReadOnly(filter);
                    }
                }
            }
            else
            {
                foreach (var filter in Filters.ToArray())
                {
                    Remove((Filter)filter);
                }
            }
        }

        private void AddAsReadOnly(Filter filter)
        {
            uint index;

            // Filter.Index is cast to uint to look up the wanted id. A found entry is removed so
            // the same id is not handed out again.
            if (m_AssociationTable != null && m_AssociationTable.TryGetValue((uint)filter.Index, out index))
            {
                m_AssociationTable.Remove((uint)filter.Index);

                if (m_AssociationTable.Count == 0)
                {
                    // Setting the table to null lets later calls skip the lookup.
                    m_AssociationTable = null;
                }

                AddAsReadOnly(index, filter);
            }
            else
            {
                AddAsReadOnly(null, filter);
            }
        }

        protected override void OnRemoved()
        {
            ReferenceLayer.Filters.CollectionChanged -= OnReferenceLayerFiltersCollectionChanged;
            ReferenceLayer = null;

            base.OnRemoved();
        }

        /// <summary>
        /// Linear search matching each copy's ReferenceFilter by reference. Every item in Filters
        /// is cast to ReadOnlyFilter.
        /// </summary>
        protected bool TryGetReadOnlyFilter(Filter filter, out ReadOnlyFilter readOnlyFilter)
        {
            foreach (ReadOnlyFilter roFilter in this.Filters)
            {
                if (roFilter.ReferenceFilter == filter)
                {
                    readOnlyFilter = roFilter;

                    return true;
                }
            }

            readOnlyFilter = null;

            return false;
        }

        protected bool ContainsReadOnlyFilter(Filter filter)
        {
            ReadOnlyFilter readOnlyFilter;

            return TryGetReadOnlyFilter(filter, out readOnlyFilter);
        }

        /// <summary>
        /// The wanted id is used only if IsIdAvailable agrees; otherwise a fresh one is generated.
        /// When id is null, IsIdAvailable is not called, so no equalizer is needed on that path.
        /// CreateAsReadOnly may return null, and then nothing is added.
        /// </summary>
        protected void AddAsReadOnly(uint? id, Filter filter)
        {
            var readOnlyFilter = CreateAsReadOnly(id.HasValue && IsIdAvailable(id.Value) ? id.Value : GenerateFilterId(), filter);

            if (readOnlyFilter != null)
            {
                Add(readOnlyFilter);
            }
        }

        /// <summary>
        /// Finds the smallest id not used by this layer or by any other read-only layer in the
        /// equalizer; ordinary layers are not counted. With used ids {0, 1, 3}, sorting leaves
        /// position 2 holding 3, so 2 is returned. With {0, 1, 2} every position matches, so the
        /// count, 3, is returned.
        /// </summary>
        protected uint GenerateFilterId()
        {
            var alreadyUsedIndex = new List<uint>();

            if (this.Equalizer != null)
            {
                foreach (Layer layer in this.Equalizer.Layers)
                {
                    if (layer is ReadOnlyLayer) 
                    { 
                        if (layer != this)
                        {
                            var layerFilters = layer.Filters;
                            if (layerFilters != null)
                            {
                                foreach (var filter in layerFilters)
                                {
                                    alreadyUsedIndex.Add(GetId(filter as Filter));
                                }
                            }
                        }
                    }
                }

            }

            var currentFilters = Filters;
            if (currentFilters != null)
            {
                foreach (var filter in currentFilters)
                {
                    alreadyUsedIndex.Add(GetId(filter as Filter));
                }
            }

            alreadyUsedIndex.Sort();

            var firstBestId = (uint)alreadyUsedIndex.Count;
            for (int i = 0; i < alreadyUsedIndex.Count; i++)
            {
                if (i != alreadyUsedIndex[i])
                {
                    firstBestId = (uint)i;
                    break;
                }
            }

            return firstBestId;
        }

        /// <summary>
        /// Adds nothing to the base status.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            return base.GetStatus(operation);
        }

        /// <summary>
        /// ReferenceLayer may already have been set to null by OnRemoved, so it is checked before
        /// unsubscribing.
        /// </summary>
        protected override void DisposeComponents()
        {
            var referenceFilters = ReferenceLayer?.Filters;
            if (referenceFilters != null)
            {
                referenceFilters.CollectionChanged -= OnReferenceLayerFiltersCollectionChanged;
            }

            base.DisposeComponents();
        }

        protected override void DisposeReferences()
        {
            ReferenceLayer = null;

            base.DisposeReferences();
        }

        #region utility

        /// <summary>
        /// Returns the filter's Index as a uint. A null filter, such as an item that is not a
        /// Filter after the `as` cast, raises NotSupportedException.
        /// </summary>
        protected uint GetId(Filter filter)
        {
            if (filter != null)
            {
                return (uint)filter.Index;
            }

            throw new NotSupportedException("The filter type '" + filter?.GetType()?.ToString() + "' is not supported");
        }

        /// <summary>
        /// Returns false if any filter in any layer of the equalizer, this one included, already
        /// has this Index. It throws if the layer is not yet attached to an equalizer.
        /// </summary>
        protected bool IsIdAvailable(uint id)
        {
            if (Equalizer is not null)
            {
                foreach (Layer layer in this.Equalizer.Layers.Where(l => l is Layer))
                {
                    if (layer is ReadOnlyLayer)
                    {
                        if (layer.Filters.FirstOrDefault(f => f is ReadOnlyFilter && id == ((ReadOnlyFilter)f).Index) is not null)
                        {
                            return false;
                        }
                    }

                    if (layer is not null)
                    {
                        if (layer.Filters.FirstOrDefault(f => f is Filter && id == ((Filter)f).Index) is not null)
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                throw new InvalidOperationException("The layer should be already attached to an equalizer!");
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Sealed no-ops: read-only layers ignore reset and disable requests, and subclasses cannot
        /// change that.
        /// </summary>
        public sealed override void Reset()
        {
        }

        public sealed override void ResetAllFilters()
        {
        }

        public sealed override void ResetFilter(IFilter filter)
        {
        }

        public sealed override void DisableAllFilters()
        {
        }
        #endregion
    }
}
