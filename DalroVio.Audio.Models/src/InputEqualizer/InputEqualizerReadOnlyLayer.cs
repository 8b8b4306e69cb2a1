/*
 * Mirrors a reference layer as read-only input equalizer filters. Existing reference filters are
 * copied when the children are initialized, and later additions, removals and resets follow
 * through the reference collection's change notifications. Each copy prefers the id given by an
 * association table keyed by the reference filter's id, when that id is still free; otherwise it
 * takes the lowest id not reserved by the equalizer's layers. The mode is read from the reference
 * layer, and mode changes and resets have no effect. The change subscription is dropped both on
 * removal and on disposal.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.InputEqualizer
{
    public abstract class InputEqualizerReadOnlyLayer : InputEqualizerLayer, IInputEqualizerReadOnlyLayer
    {
        #region Properties

        public ILayer ReferenceLayer { get; private set; }
        #endregion

        #region Fields

        /// <summary>
        /// Maps a reference filter id to the id its read-only copy should take. Each entry is used
        /// once, and the field becomes null when the table is empty; the caller's dictionary is the
        /// same object, so it loses those entries too.
        /// </summary>
        private IDictionary<uint, uint> m_AssociationTable;
        #endregion

        protected InputEqualizerReadOnlyLayer(ILayer referenceLayer, IDictionary<uint, uint> table) : base(new Common.Equalizers.PointGenerators.CompositeFrequencyResponseGenerator(), 32)
        {
            ReferenceLayer = referenceLayer;
            m_AssociationTable = table;

            // The layer subscribes only when the reference collection raises change notifications;
            // otherwise later changes are not mirrored.
            if ((ReferenceLayer?.Filters is INotifyCollectionChanged notifyCollectionChanged))
            {
                notifyCollectionChanged.CollectionChanged += OnReferenceLayerFiltersCollectionChanged;
            }
        }

        protected override IReadOnlyComponent<LayerMode> CreateModeComponent()
        {
            // The mode is the reference layer's own Mode component, so ReferenceLayer must
            // implement IAdvancedLayer.
            return new ReadOnlyComponent<LayerMode>(this, ((IAdvancedLayer)ReferenceLayer).Mode);
        }

        public override bool CanBeGraphical()
        {
            return false;
        }

        public override bool SetMode(LayerMode value)
        {
            return false;
        }

        protected override void InitializeChildren()
        {
            base.InitializeChildren();

            // Add all the existent filters
            foreach (IEditableFilter f in ReferenceLayer.Filters)
            {
                AddAsReadOnly(f);
            }
        }

        private void OnReferenceLayerFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change other than a reset, including replace and move, is handled as removal of
            // OldItems followed by addition of NewItems.
            if (e.Action != NotifyCollectionChangedAction.Reset)
            {
                // We have old (removed) items, so remove the corresponding read-only filters
                if (e.OldItems != null)
                {
                    foreach (var f in e.OldItems)
                    {
                        if (TryGetReadOnlyFilter((IEditableFilter)f, out var readOnlyFilter))
                        {
                            Remove(readOnlyFilter);
                        }
                    }
                }

                // We have new added items, so add corresponding read-only filters
                if (e.NewItems != null)
                {
                    foreach (var f in e.NewItems)
                    {
                        AddAsReadOnly((IEditableFilter)f);
                    }
                }
            }
            else
            {
                // Clear the read-only filters
                foreach (InputEqualizerReadOnlyFilter f in Filters.ToArray())
                {
                    // A reset clears the whole mirror, iterating over a copy because Remove
                    // changes Filters.
                    Remove(f);
                }
            }
        }

        private void AddAsReadOnly(IEditableFilter filter)
        {
            uint id;

            if (filter is InputEqualizerEditableFilter inputEqualizerEqualizableFilter)
            {
                id = inputEqualizerEqualizableFilter.Id;
            }
            else if (filter is Common.Equalizers.Filter baseFilter)
            {
                // For a filter id such as "a.b.12" the last dot-separated segment gives 12;
                // uint.Parse throws if that segment is not a number.
                id = uint.Parse(baseFilter.Id.Split('.').Last());
            }
            // We don't know the original id of the given filter
            else
            {
                // Unknown filter types get a generated id.
                AddAsReadOnly(null, filter);

                return;
            }

            // Get the associated filter id for the association table
            if (m_AssociationTable != null && m_AssociationTable.TryGetValue(id, out var associatedFilterId))
            {
                // Remove the entry from the table (we don't need it anymore)
                m_AssociationTable.Remove(id);

                // If the table is empty, dispose it
                if (m_AssociationTable.Count == 0)
                {
                    // A null table makes later calls skip the lookup entirely.
                    m_AssociationTable = null;
                }

                // Add the filter as read-only, specifying the associated read-only filter id
                AddAsReadOnly(associatedFilterId, filter);

                return;
            }

            // No associated read-only filter id, so let it auto generate
            AddAsReadOnly(null, filter);
        }

        /// <summary>This method is called when the container object is removed from the equalizer (to overload)</summary>
        protected override void OnRemoved()
        {
            if ((ReferenceLayer?.Filters is INotifyCollectionChanged notifyCollectionChangedEventArgs))
            {
                notifyCollectionChangedEventArgs.CollectionChanged -= OnReferenceLayerFiltersCollectionChanged;
            }

            ReferenceLayer = null;

            // Unsubscribing before ReferenceLayer is cleared stops the handler for a detached
            // layer. DisposeComponents unsubscribes again, which has no effect once the handler is
            // gone.
            base.OnRemoved();
        }

        protected bool TryGetReadOnlyFilter(IEditableFilter filter, out InputEqualizerReadOnlyFilter readOnlyFilter)
        {
            foreach (var filterRO in Filters.Cast<InputEqualizerReadOnlyFilter>())
            {
                // Matching uses Equals on the wrapped reference filter and returns the first
                // read-only filter that wraps the given one.
                if (filterRO.ReferenceFilter.Equals(filter))
                {
                    readOnlyFilter = filterRO;

                    return true;
                }
            }

            readOnlyFilter = null;

            return false;
        }

        protected bool ContainsReadOnlyFilter(IEditableFilter filter)
        {
            return TryGetReadOnlyFilter(filter, out _);
        }

        protected void AddAsReadOnly(uint? id, IEditableFilter filter)
        {
            // A requested id is used only if no input layer already holds it; otherwise, or when
            // it is null, GenerateFilterId picks one.
            Add(CreateAsReadOnly(id != null && IsIdAvailable(id.Value) ? id.Value : GenerateFilterId(), filter));
        }

        protected abstract InputEqualizerReadOnlyFilter CreateAsReadOnly(uint id, IEditableFilter filter);

        /// <summary>
        /// Example: with the layers editable, this read-only layer, editable, ids 0–31 and 64–95
        /// are reserved, so the first free id is 32. With three editable layers in front, 0–95 are
        /// taken and the result is 96.
        /// </summary>
        protected override uint GenerateFilterId()
        {
            var usedIds = new List<uint>();

            // Get all the IDs studying all the layers and filters except the read-only layers and this one
            uint index = 0;

            if (Equalizer != null)
            {
                foreach (var l in (Equalizer.Layers.Cast<InputEqualizerLayer>()))
                {
                    if (l is InputEqualizerReadOnlyLayer)
                    {
                        if (l != this)
                        {
                            foreach (var f in l.Filters ?? Enumerable.Empty<IFilter>())
                            {
                                usedIds.Add(GetId(f));
                            }
                        }
                    }
                    else
                    {
                        // A layer that is not read-only reserves its whole block of 32 ids, and
                        // the block index counts every layer, so the block follows the layer's
                        // position.
                        for (var fi = 0; fi < 32; fi++)
                        {
                            usedIds.Add(index * 32u + (uint)fi);
                        }
                    }

                    index++;
                }
            }

            foreach (var f in Filters ?? Enumerable.Empty<IFilter>())
            {
                usedIds.Add(GetId(f));
            }


            // Duplicates are removed so the gap scan compares each position with a distinct id.
            usedIds = usedIds.Distinct().ToList();
            usedIds.Sort();
            var availableId = (uint)usedIds.Count;

            for (var i = 0; i < usedIds.Count; i++)
            {
                if (i != usedIds[i])
                {
                    availableId = (uint)i;

                    break;
                }
            }

            return availableId;
        }
        #region EditableObject<InputEqualizerLayerStatus> abstraction implementation

        public override BaseStatus GetStatus(StatusOperation operation)
        {
            return base.GetStatus(operation);
        }
        protected override void DisposeComponents()
        {
            if ((ReferenceLayer?.Filters is INotifyCollectionChanged notifyCollectionChangedEventArgs))
            {

                notifyCollectionChangedEventArgs.CollectionChanged -= OnReferenceLayerFiltersCollectionChanged;

            }

            base.DisposeComponents();
        }


        protected override void DisposeReferences()
        {
            ReferenceLayer = null;

            base.DisposeReferences();
        }
        #endregion
        #region IResetable abstraction implementation

        /// <summary>
        /// Resets are ignored because the filters follow the reference layer, and sealing keeps
        /// subclasses from changing that.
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
        #endregion
    }
}
