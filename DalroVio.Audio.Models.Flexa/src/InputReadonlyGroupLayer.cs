/*
 * Read-only equalizer layer that follows the editable layer of an advanced group. For each
 * editable filter it reuses or adds a matching dual raised-cosine shelf filter in the reference
 * layer. It wraps that filter in an InputEqualizerGroupReadOnlyFilter, which then tracks the
 * editable filter's values. The constructor mirrors the filters already present and then listens
 * to the editable layer's Filters collection, so additions and removals are applied as they
 * happen. Dispose stops listening.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Audio.Models.KDSPSeries.Equalizers;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Linq;

namespace DalroVio.Audio.Models.Flexa
{
    public class InputReadonlyGroupLayer : Common.Equalizers.ReadOnlyLayer, IStatusAgnostic
    {
        public override string Description
        {
            // Shows the group's name, reached through the editable layer's equalizer cast to
            // GroupInputEqualizer.
            get { return ((Groups.GroupInputEqualizer)AdvancedGroupReferenceLayer.Equalizer).Group.Name; }
        }
        public InputEqualizerEditableLayer AdvancedGroupReferenceLayer { get; private set; }
        public InputReadonlyGroupLayer(InputEqualizerEditableLayer advancedGroupReferenceLayer, DynamicLayer groupDetailLayer, string blockDesc, IEnumerable<IComponent> components, IDictionary<uint, uint> table, int filterPerLayer, IComponentContainer parent)
            : base(groupDetailLayer, blockDesc, components, table, filterPerLayer, parent)
        {
            AdvancedGroupReferenceLayer = advancedGroupReferenceLayer;

            foreach (var baseFilter in AdvancedGroupReferenceLayer.Filters)
            {
                var filter = (InputEqualizerEditableFilter)baseFilter;
                // Each existing filter must be an InputEqualizerEditableFilter. Its Id, cast to
                // int, selects the reference filter.
                AddReferenceLayerReadOnlyFilter(filter, (int)filter.Id);
            }
            AdvancedGroupReferenceLayer.Filters.CollectionChanged += OnAdvancedGroupReferenceLayerFiltersCollectionChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                AdvancedGroupReferenceLayer.Filters.CollectionChanged -= OnAdvancedGroupReferenceLayerFiltersCollectionChanged;

            }
            base.Dispose(disposing);
        }
        private void OnAdvancedGroupReferenceLayerFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Add, Remove, Replace and Move are handled item by item. OldItems are removed before
            // NewItems are added, so a replaced filter is torn down before its successor is
            // mirrored.
            if (e.Action != NotifyCollectionChangedAction.Reset)
            {
                if (e.OldItems != null)
                {
                    foreach (InputEqualizerEditableFilter filter in e.OldItems)
                    {
                        RemoveReferenceLayerFilter(filter);
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (InputEqualizerEditableFilter filter in e.NewItems)
                    {
                        AddReferenceLayerReadOnlyFilter(filter, (int)filter.Id);
                    }
                }
                return;
            }

            // On Reset, every read-only filter is removed from this layer. Filters is copied to an
            // array first because Remove changes it during the loop.
            foreach (ReadOnlyFilter readonlyFilter in Filters.ToArray())
            {
                Remove(readonlyFilter);
            }
        }

        protected bool TryGetReadOnlyFilter(InputEqualizerEditableFilter filter, out ReadOnlyFilter readOnlyFilter)
        {
            // This is a linear search. The first read-only filter whose source equals the given
            // editable filter is returned, and filters of other types are skipped.
            foreach (var baseFilter in Filters)
            {
                var readonlyFilter = baseFilter as InputEqualizerGroupReadOnlyFilter;
                if (readonlyFilter != null && readonlyFilter.AdvancedGroupReferenceFilter.Equals(filter))
                {
                    readOnlyFilter = readonlyFilter;
                    return true;
                }
            }
            readOnlyFilter = null;
            return false;
        }

        private void RemoveReferenceLayerFilter(InputEqualizerEditableFilter filter)
        {
            ReadOnlyFilter inputReadonlyFilter;
            if (TryGetReadOnlyFilter(filter, out inputReadonlyFilter))
            {
                // Removes the reference-layer filter as well as its wrapper. Nothing happens when
                // no wrapper matches.
                ReferenceLayer.Remove(inputReadonlyFilter.ReferenceFilter);
                Remove(inputReadonlyFilter);
            }
        }

        private void AddReferenceLayerReadOnlyFilter(InputEqualizerEditableFilter filter, int id)
        {
            // A null result means the reference layer supplied no filter, so nothing is
            // initialized or added.
            var readOnlyFilter = CreateReferenceLayerReadOnlyFilter(filter, id);
            if (readOnlyFilter == null)
                return;
            (readOnlyFilter as BlockBase).Initialize();
            Add(readOnlyFilter);
        }


        protected ReadOnlyFilter CreateReferenceLayerReadOnlyFilter(InputEqualizerEditableFilter filter, int id)
        {
            // Only KDSPSeries shelf filters are supported. Any other type throws
            // NotSupportedException, which propagates to the constructor or to the collection
            // handler.
            if (filter is KDSPSeries.InputEqualizer.DualRaisedCosineShelfFilter == false)
                throw new NotSupportedException("Conversion to read-only for '" + filter.GetType() + "' not implemented");

            var type = (filter as KDSPSeries.InputEqualizer.DualRaisedCosineShelfFilter).Type.EditableState;

            var referenceFilter = (Common.Equalizers.Filters.DualRaisedCosineShelfFilter)ReferenceLayer.GetFilterById(id);
            // An existing reference filter with this id is reused: it takes over the source's type
            // and has Flags set to 3.
            if (referenceFilter != null)
            {
                referenceFilter.Type.EditableState = type;
                referenceFilter.Flags.EditableState = 3;

            }
            else
            {
                // Otherwise a new filter is added, passing id modulo 32, so id 37 gives 5 and id
                // 32 gives 0.
                referenceFilter = (ReferenceLayer.Add(id % 32, type));
            }


            if (referenceFilter != null)
            {
                return new InputEqualizerGroupReadOnlyFilter(referenceFilter, (KDSPSeries.InputEqualizer.DualRaisedCosineShelfFilter)filter, this);
            }
            return null;
        }

        /// <summary>
        /// Returns null for every id and filter. This layer builds its read-only filters through
        /// CreateReferenceLayerReadOnlyFilter instead.
        /// </summary>
        protected override ReadOnlyFilter CreateAsReadOnly(uint id, Common.Equalizers.Filter filter)
        {
            return null;
        }
    }
}
