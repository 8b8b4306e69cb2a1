/*
 * Implements a read-only layer that mirrors an editable reference layer. Each reference filter
 * gets one read-only filter, kept in step through the reference Filters collection's change
 * events, and the mode comes straight from the reference layer. A mirrored filter takes the id the
 * association table gives for its reference index when that id is free, otherwise the lowest id no
 * other layer uses. The event subscription is dropped on removal and on disposal, and every reset
 * method is a sealed no-op.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace DalroVio.Audio.Models.KDSPSeries.InputEqualizer
{
    public abstract class InputEqualizerReadOnlyLayer : InputEqualizerLayer, Common.Equalizers.Interfaces.IReadOnlyLayer
    {
        #region Constructors
        /// <summary>
        /// The reference Filters must implement INotifyCollectionChanged or the cast throws. The
        /// table may be null; it is kept by reference and drained as entries are used, so the
        /// caller's dictionary changes.
        /// </summary>
        protected InputEqualizerReadOnlyLayer( Common.Equalizers.Interfaces.ILayer referenceLayer, IDictionary<uint, uint> table ) :
            base( new Common.Equalizers.PointGenerators.CompositeFrequencyResponseGenerator(), 32 )
        {
            ReferenceLayer = referenceLayer;
            m_AssociationTable = table;
            ( ( INotifyCollectionChanged )ReferenceLayer.Filters ).CollectionChanged += OnReferenceLayerFiltersCollectionChanged;
        }
        #endregion


        #region Fields
        /// <summary>
        /// Maps a reference filter index to the preferred read-only id. Each entry is used once,
        /// and the field becomes null when the last entry is consumed.
        /// </summary>
        private IDictionary<uint, uint> m_AssociationTable;
        #endregion


        #region Properties
        public Common.Equalizers.Interfaces.ILayer ReferenceLayer { get; private set; }
        #endregion


        #region Protected Methods

        protected abstract InputEqualizerReadOnlyFilter CreateAsReadOnly( uint id, Common.Equalizers.Interfaces.IEditableFilter filter );

        /// <summary>
        /// Shares the reference layer's Mode component, so the reference layer must be an
        /// IAdvancedLayer.
        /// </summary>
        protected override Entities.Components.Generic.IReadOnlyComponent<Common.Equalizers.LayerMode> CreateModeComponent()
        {
            return new Entities.Components.Base.ReadOnlyComponent<Common.Equalizers.LayerMode>
            (
                this,
                ( ( Common.Equalizers.Interfaces.IAdvancedLayer )ReferenceLayer ).Mode
            );
        }

        protected override void InitializeChildren()
        {
            base.InitializeChildren();

            // Mirrors the filters already present when the layer is built; later changes arrive
            // through the event handler.
            foreach ( Common.Equalizers.Interfaces.IEditableFilter filter in ReferenceLayer.Filters )
            {
                AddAsReadOnly( filter );
            }
        }
        #endregion



        #region Event Handlers
        private void OnReferenceLayerFiltersCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
        {
            // For ordinary changes, removals run before additions, so ids freed by a replace are
            // available to the new filters. A Reset only clears the mirror and re-adds nothing
            // from the reference.
            if ( e.Action != NotifyCollectionChangedAction.Reset )
            {
                if ( e.OldItems != null )
                {
                    foreach ( Common.Equalizers.Interfaces.IEditableFilter filter in e.OldItems )
                    {
                        if ( TryGetReadOnlyFilter( filter, out var readOnlyFilter ) )
                        {
                            Remove( readOnlyFilter );
                        }
                    }
                }

                if ( e.NewItems != null )
                {
                    foreach ( Common.Equalizers.Interfaces.IEditableFilter filter in e.NewItems )
                    {
                        AddAsReadOnly( filter );
                    }
                }

            }
            else
            {
                // Iterates over a copy because Remove changes Filters.
                foreach ( InputEqualizerReadOnlyFilter filter in Filters.ToArray() )
                {
                    Remove( filter );
                }
            }
        }
        #endregion



        #region Methods
        private void AddAsReadOnly( Common.Equalizers.Interfaces.IEditableFilter filter )
        {
            uint index;

            // The reference index is an editable input filter's Id, or the last dot-separated part
            // of a Filter's Id parsed as a number. An Id ending in ".12" gives 12, and a
            // non-numeric tail throws. Other filter types skip the table.
            if ( filter is InputEqualizerEditableFilter inputEqualizerEditableFilter )
            {
                index = inputEqualizerEditableFilter.Id;
            }
            else if ( filter is Common.Equalizers.Filter baseFilter )
            {
                index = uint.Parse( baseFilter.Id.Split( '.' ).Last() );
            }
            else
            {
                AddAsReadOnly( null, filter );

                return;
            }

            // Because the entry is consumed, a filter that is removed and re-added later gets a
            // generated id instead.
            if ( m_AssociationTable != null && m_AssociationTable.TryGetValue( index, out var associationId ) )
            {
                m_AssociationTable.Remove( index );

                if ( m_AssociationTable.Count == 0 )
                {
                    m_AssociationTable = null;
                }

                AddAsReadOnly( associationId, filter );
            }
            else
            {
                AddAsReadOnly( null, filter );
            }
        }


        /// <summary>
        /// Unsubscribes before clearing ReferenceLayer, because the unsubscribe reads it.
        /// </summary>
        protected override void OnRemoved()
        {
            ( ( INotifyCollectionChanged )ReferenceLayer.Filters ).CollectionChanged -= OnReferenceLayerFiltersCollectionChanged;
            ReferenceLayer = null;

            base.OnRemoved();
        }


        protected bool TryGetReadOnlyFilter( Common.Equalizers.Interfaces.IEditableFilter filter, out InputEqualizerReadOnlyFilter readOnlyFilter )
        {
            foreach ( InputEqualizerReadOnlyFilter readOnly in Filters )
            {
                // Scans linearly, matches by Equals on the reference filter and returns the first
                // hit.
                if ( readOnly.ReferenceFilter.Equals( filter ) )
                {
                    readOnlyFilter = readOnly;

                    return true;
                }
            }

            readOnlyFilter = null;

            return false;
        }

        protected bool ContainsReadOnlyFilter( Common.Equalizers.Interfaces.IEditableFilter filter )
        {
            return TryGetReadOnlyFilter( filter, out _ );
        }


        protected void AddAsReadOnly( uint? id, Common.Equalizers.Interfaces.IEditableFilter filter )
        {
            // The preferred id is kept only when it is free; otherwise a fresh id is generated.
            Add( CreateAsReadOnly( id.HasValue && IsIdAvailable( id.Value ) ? id.Value : GenerateFilterId(), filter ), null );
        }
        #endregion



        #region Filter Management
        /// <summary>
        /// Collects every taken id: the filters of other read-only layers, a full block of 32 at
        /// index * 32 for each other-type layer, and this layer's own filters. It then returns the
        /// first position whose sorted id differs from the position. With Layers [editable, this]
        /// and this holding 32 and 34, the ids are 0..31, 32, 34, so position 33 holds 34 and 33 is
        /// returned.
        /// </summary>
        protected override uint GenerateFilterId()
        {
            List<uint> ids = new List<uint>();
            IEnumerable<Common.Equalizers.Interfaces.IFilter> filters;
            uint index = 0, maxIndex;

            if ( Equalizer != null )
            {
                foreach ( var layer in Equalizer.Layers )
                {
                    if ( layer is InputEqualizerReadOnlyLayer )
                    {
                        if ( layer != this && ( filters = layer.Filters ) != null )
                        {
                            foreach ( var filter in filters )
                            {
                                ids.Add( GetId( filter ) );
                            }
                        }
                    }
                    else
                    {
                        for ( int i = 0; i < 32; i++ )
                        {
                            ids.Add( ( index * 32u ) + ( uint )i );
                        }
                    }

                    // The index advances for every layer, read-only ones included, so blocks
                    // follow layer positions: an editable layer third in the list reserves 64 to
                    // 95.
                    ++index;
                }
            }

            if ( ( filters = Filters ) != null )
            {
                foreach ( var filter in filters )
                {
                    ids.Add( GetId( filter ) );
                }
            }

            ids.Sort();

            maxIndex = ( uint )ids.Count;

            for ( int i = 0; i < ids.Count; i++ )
            {
                if ( i != ids[ i ] )
                {
                    maxIndex = ( uint )i;

                    break;
                }
            }

            return maxIndex;
        }
        #endregion

        #region Status
        public override Entities.BaseStatus GetStatus( Entities.StatusOperation operation )
        {
            return base.GetStatus( operation );
        }
        #endregion


        #region Dispose

        protected override void DisposeComponents()
        {
            // The null check is needed because OnRemoved may already have unsubscribed and cleared
            // ReferenceLayer.
            if ( ReferenceLayer?.Filters is INotifyCollectionChanged collection )
            {
                collection.CollectionChanged -= OnReferenceLayerFiltersCollectionChanged;
            }

            base.DisposeComponents();
        }

        protected override void DisposeReferences()
        {
            ReferenceLayer = null;

            base.DisposeReferences();
        }
        #endregion

        #region Reset
        /// <summary>
        /// Sealed no-op: this layer's filters follow the reference layer, so reset requests do
        /// nothing here and subclasses cannot change that.
        /// </summary>
        public sealed override void Reset()
        {
            // Empty override.
        }
        #endregion Reset

        #region ResetAllFilters
        public sealed override void ResetAllFilters()
        {
            // Empty override.
        }
        #endregion ResetAllFilters

        #region ResetFilter
        public sealed override void ResetFilter( Common.Equalizers.Interfaces.IFilter filter )
        {
            // Empty override.
        }
        #endregion ResetFilter
    }
}
