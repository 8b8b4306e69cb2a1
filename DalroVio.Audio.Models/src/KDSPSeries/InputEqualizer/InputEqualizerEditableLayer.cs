/*
 * Implements an editable input-equalizer layer that holds up to 32 dual raised-cosine shelf
 * filters, with its mode stored in the equalizer's shared state details. Switching to Graphical
 * clears the layer and adds one peaking filter per fixed frequency. Filter ids come from a block
 * of 32 starting at GetIndex() * 32, lowest free slot first. GetStatus and SetStatus carry the
 * mode, the id list and each filter's "buf" entry, and SetStatus rebuilds the filters from
 * scratch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ContainerFilter = DalroVio.Audio.Models.KDSPSeries.InputEqualizer.DualRaisedCosineShelfFilter;

namespace DalroVio.Audio.Models.KDSPSeries.InputEqualizer
{
    public partial class InputEqualizerEditableLayer : InputEqualizerLayer, Common.Interfaces.IEqualizationLayer
    {
        #region Constructors
        public InputEqualizerEditableLayer() : base( 32 ) { }
        #endregion


        #region Constants
        private const double DEFAULT_GAIN = 0.0;
        private const double DEFAULT_SLOPE = 0.33;
        #endregion


        #region Static Fields
        /// <summary>
        /// Thirty frequencies, so a Graphical layer uses 30 of its 32 filter slots, added in this
        /// order.
        /// </summary>
        private static readonly double[] m_GraphicalEQFrequencies = new double[]
        {
            25, 31, 39, 49, 62, 78, 99, 125, 158, 199, 250, 315, 397, 500, 630, 794, 1000, 1258, 1587,
            1990, 2505, 3150, 3970, 5005, 6300, 7940, 10010, 12590, 15850, 19950
        };
        #endregion


        #region Protected Methods
        protected override bool GetIsChildrenStatusHost()
        {
            return true;
        }
        #endregion


        #region Properties

        public int RelativeIndex
        {
            get
            {
                return Equalizer.Layers.IndexOf( this );
            }
        }


        #region Mode
        /// <summary>
        /// The mode is read from the equalizer's shared LayerMode state details; SetMode writes
        /// through this component's ReferenceComponent.
        /// </summary>
        protected override Entities.Components.Generic.IReadOnlyComponent<Common.Equalizers.LayerMode> CreateModeComponent()
        {
            return new Entities.Components.Base.ReadOnlyComponent<Common.Equalizers.LayerMode>
            (
                this,
                Equalizer.GetStateDetails<Audio.Components.Details.EnumerableStateDetails<Common.Equalizers.LayerMode>>( Components.Descriptors.LayerModeStateDescriptor.Instance )
            );
        }

        public bool SetMode( Common.Equalizers.LayerMode value )
        {
            return SetMode( value, true );
        }

        /// <summary>
        /// Returns false when the mode is unchanged or Graphical cannot fit. With initialize false,
        /// as SetStatus calls it, filters are neither removed nor regenerated, so the caller
        /// restores them itself.
        /// </summary>
        protected bool SetMode( Common.Equalizers.LayerMode value, bool initialize )
        {
            if ( Mode.EditableState != value )
            {
                if ( value == Common.Equalizers.LayerMode.Graphical && !CanBeGraphical() )
                {
                    return false;
                }

                // The snapshot is taken before RemoveAllFilters so the removed filters can still
                // be disposed afterwards.
                var oldFilterList = Filters.ToArray();

                if ( initialize )
                {
                    RemoveAllFilters();
                }

                foreach ( var filter in oldFilterList.OfType<IDisposable>() )
                {
                    filter.Dispose();
                }

                ( ( Entities.Components.Base.ReadOnlyComponent<Common.Equalizers.LayerMode> )Mode ).ReferenceComponent.EditableState = value;

                if ( initialize )
                {
                    // This must run after the new mode is stored, because InitializeLayerByMode
                    // reads Mode.EditableState.
                    InitializeLayerByMode();
                }

                return true;
            }

            return false;
        }
        #endregion

        #region Graphical

        public bool CanBeGraphical()
        {
            // Counts the filters missing to reach 30. A layer with 10 filters needs 20 more, so
            // Graphical is allowed when the equalizer-wide 256 limit can take 20; the current
            // filters are counted as kept.
            int missingFilters = m_GraphicalEQFrequencies.Length - Filters.Count();

            return missingFilters <= 0 || ( ( InputEqualizer )Equalizer ).CanAddFilters( missingFilters );
        }

        private void InitializeLayerByMode()
        {
            if ( Mode.EditableState == Common.Equalizers.LayerMode.Graphical )
            {
                foreach ( var frequency in m_GraphicalEQFrequencies )
                {
                    // Because the layer was emptied first, the 30 additions stay under the 32
                    // limit and Add does not return null here.
                    var filter = Add( Common.Filters.Enums.DualRaisedCosineShelfType.Peaking );
                    filter.FrequencyA.EditableState = frequency;
                    filter.GainA.EditableState = DEFAULT_GAIN;
                    filter.SlopeA.EditableState = DEFAULT_SLOPE;
                }
            }
        }
        #endregion


        #endregion



        #region Public Methods


        #region Filter Management
        public virtual bool CanAddFilter()
        {
            return Filters.Count() < 32;
        }

        public bool CanAddFilters( int filtersCount )
        {
            return Filters.Count() + filtersCount <= 32;
        }

        public bool TryAdd( uint id, Common.Filters.Enums.DualRaisedCosineShelfType type, out ContainerFilter filter )
        {
            // Needs both room in the layer and a free id; on failure, filter is null and nothing
            // is added.
            if ( CanAddFilter() && IsIdAvailable( id ) )
            {
                filter = InnerAdd( id, type );

                return true;
            }

            filter = null;

            return false;
        }

        public ContainerFilter Add( Common.Filters.Enums.DualRaisedCosineShelfType type )
        {
            if ( CanAddFilter() )
            {
                var id = GenerateFilterId();

                return InnerAdd( id, type );
            }

            return null;
        }

        /// <summary>
        /// Unlike TryAdd, this uses the supplied id without checking whether another filter already
        /// holds it, and returns null when the layer is full.
        /// </summary>
        public ContainerFilter Add( uint originalId, Common.Filters.Enums.DualRaisedCosineShelfType type )
        {
            if ( CanAddFilter() )
            {
                return InnerAdd( originalId, type );
            }

            return null;
        }

        protected virtual ContainerFilter GenerateFilter( uint id )
        {
            return new ContainerFilter( id );
        }

        public virtual bool Remove( ContainerFilter filter )
        {
            return base.Remove( filter );
        }

        public int RemoveAllFilters()
        {
            int resultCount = 0;

            // Iterates over a copy because Remove changes Filters; the result counts only the
            // removals that succeeded.
            foreach ( var filter in Filters.ToArray() )
            {
                if ( Remove( ( ContainerFilter )filter ) )
                {
                    resultCount++;
                }
            }

            return resultCount;
        }

        /// <summary>
        /// Returns the lowest free id in this layer's block by comparing the sorted ids with cutOff
        /// plus position. At index 1 (cutOff 32) with ids 32, 33 and 35, position 2 expects 34,
        /// finds 35 and returns 34. With ids 32 and 33 no gap exists, so it returns 32 + 2 = 34.
        /// The scan relies on every existing id lying in this block.
        /// </summary>
        protected override uint GenerateFilterId()
        {
            List<uint> ids = new List<uint>();
            int index = GetIndex();
            var cutOff = ( uint )( index * 32 );

            foreach ( var filter in Filters )
            {
                ids.Add( GetId( filter ) );
            }

            ids.Sort();

            var resultId = cutOff + ( uint )ids.Count;

            for ( int i = 0; i < ids.Count; i++ )
            {
                if ( i + cutOff != ids[ i ] )
                {
                    resultId = ( uint )i + cutOff;

                    break;
                }
            }

            return resultId;
        }
        #endregion

        #region Status
        public override Entities.BaseStatus GetStatus( Entities.StatusOperation operation )
        {
            var status = new Entities.BaseStatus()
            {
                Id = Entities.StatusHelper.GetContainerFullName( this )
            };

            // DeviceFamilyId is written only when the equalizer's parent is an advanced group.
            if ( Equalizer.Parent is Common.Windows.Groups.IAdvancedGroup group )
            {
                status.Registry.Add( "DeviceFamilyId", group.Model.DeviceFamily.ID );
            }

            List<uint> ids = new List<uint>();

            foreach ( InputEqualizerEditableFilter filter in Filters )
            {
                ids.Add( filter.Id );
            }

            status.Registry[ "Mode" ] = ( byte )Mode.EditableState;
            status.Registry[ "Filters" ] = ids.ToArray();

            foreach ( InputEqualizerEditableFilter filter in Filters )
            {
                var filter_status = filter.GetStatus( operation );

                // Each filter's state travels as its own "buf" entry keyed "id" plus its Id, for
                // example "id33".
                status.Registry[ "id" + filter.Id ] = filter_status.Registry[ "buf" ];
            }

            return status;
        }

        public override void SetStatus( Entities.BaseStatus status, Entities.StatusOperation operation )
        {
            // Steps run in this order: base state, then an empty layer, then the mode without
            // regenerating filters, then each saved filter recreated by id and loaded from its
            // "buf" entry.
            base.SetStatus( status, operation );

            RemoveAllFilters();

            if ( status.Registry.TryGetValue( "Mode", out object modeValue ) )
            {
                SetMode( ( Common.Equalizers.LayerMode )modeValue, false );
            }

            if ( status.Registry.TryGetValue( "Filters", out object filtersValue ) )
            {
                foreach ( var filter in ( uint[] )filtersValue )
                {
                    uint newIndex;

                    if ( status.Replace )
                    {
                        // Replace moves an id into this layer's block and keeps its offset: id 37
                        // restored into the layer at index 2 becomes 37 % 32 + 64 = 69, while its
                        // state is still read from the "id37" key.
                        newIndex = filter % 32u + ( uint )( GetIndex() * 32 );
                    }
                    else
                    {
                        newIndex = filter;
                    }

                    // The filter is created as HighPass before its saved state is applied. If
                    // TryAdd fails but a filter already holds newIndex, the lookup below still
                    // finds that filter and loads the state into it.
                    TryAdd( newIndex, Common.Filters.Enums.DualRaisedCosineShelfType.HighPass, out _ );

                    if ( Filters.FirstOrDefault( f => ( ( InputEqualizerEditableFilter )f ).Id == newIndex ) is InputEqualizerEditableFilter inputEqualizerEditableFilter )
                    {
                        var filter_status = new Entities.BaseStatus();

                        filter_status.Registry[ "buf" ] = status.Registry[ "id" + filter ];

                        inputEqualizerEditableFilter.SetStatus( filter_status, operation );
                    }
                }
            }
        }
        #endregion

        #region Reset
        /// <summary>
        /// Clears all filters and leaves the mode as it is.
        /// </summary>
        public override void Reset()
        {
            RemoveAllFilters();
        }
        #endregion


        #endregion
    }
}
