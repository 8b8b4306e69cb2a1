/*
 * Models one parametric band of a KDSP output equalizer channel as six remoteable components
 * (enable, frequency, gain, Q, slope, type) plus the inherited locking component. Components do
 * not exist until InitializeComponents runs. After that, a change to a component's editable state
 * sends a command for this band to the amplifier. Device status reports feed remote state through
 * OnUpdateChannelStatusOperationHandler. Presets copy values in and out of
 * ChannelParametersCollection entries indexed by Id. GetStatus and SetStatus carry the editable
 * values as a versioned byte buffer under the "buf" registry key.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using DalroVio.Audio.Common.Commands.KDSP.Channel.ParametricFilter;
using DalroVio.Audio.Common.Commands.PresetLocking.KDSP;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.FastSerialization;

namespace DalroVio.Audio.Models.KDSPSeries.OutputEqualizer
{
    public sealed class ParametricFilter : KDSPOutputEqualizerFilter, IParametricFilter
    {
        /// <summary>
        /// Passed with m_InvokeDelay to InvokeCommandAndUpdateKDSPCounter when the locking state is
        /// sent. No other command in this class uses either value.
        /// </summary>
        private const bool RESET_DEADLINE = false;
        /// <summary>
        /// A 250 ms delay that is applied only to the SetChannelLocking command built in
        /// CreateLockingComponent.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds( 250.0 );

        /// <summary>
        /// Selects this band's entry in every ParametricFilters collection and is cast to byte as
        /// the filter index in each command, so it must be within those collections and fit in a
        /// byte.
        /// </summary>
        public int Id
        {
            get;
            set;
        }

        IRemoteableComponent<bool> IEqualizerFilter.Enable => Enable;
        IRemoteableComponent<double> IEqualizerFilter.Frequency => Frequency;
        IRemoteableComponent<double> IEqualizerFilter.Slope => Slope;
        /// <summary>
        /// Always reports the band as available, and writes through the interface are ignored.
        /// </summary>
        bool IEqualizerFilter.IsAvailable { get => true; set { } }
        IRemoteableComponent<double> IParametricFilter.Gain => Gain;
        IRemoteableComponent<double> IParametricFilter.Q => Q;
        IRemoteableComponent<ParametricFilterType> IParametricFilter.Type => Type;
        public RemoteableComponent.WithCommand<bool> Enable { get; private set; }
        public RemoteableComponent.WithCommand<double> Frequency { get; private set; }
        public RemoteableComponent.WithCommand<double> Gain { get; private set; }
        public RemoteableComponent.WithCommand<double> Q { get; private set; }
        public RemoteableComponent.WithCommand<double> Slope { get; private set; }
        public RemoteableComponent.WithCommand<ParametricFilterType> Type { get; private set; }

        /// <summary>
        /// Only stores the index; every component stays null until InitializeComponents runs.
        /// </summary>
        internal ParametricFilter( int id )
        {
            Id = id;
        }

        /// <summary>
        /// Lets the iterator in GetComponents enumerate the inherited components before yielding
        /// this band's own.
        /// </summary>
        private IEnumerable< IComponent > GetBaseComponents()
        {
            return base.GetComponents();
        }

        private bool IsNotInitializing()
        {
            // Walks equalizer, channel, module and amplifier. It is given to every component as
            // its guard, so commands and synchronization requests are only issued once the
            // amplifier has finished initializing.
            return !(( ( KDSPOutputEqualizer )Layer.Equalizer ).Channel.Module.Amplifier as RemoteableEntity).IsInitializing;
        }

        /// <summary>
        /// Only the four numeric components are re-evaluated; Type and Enable are not. It runs once
        /// all values have been assigned.
        /// </summary>
        private void ReEvaluateEditableStates()
        {
            Frequency.ReEvaluateEditableState();
            Gain.ReEvaluateEditableState();
            Q.ReEvaluateEditableState();
            Slope.ReEvaluateEditableState();
        }

        /// <summary>
        /// Writes editable state, which can trigger the commands, synchronization requests and
        /// coefficient invalidation wired in InitializeComponents. Type is assigned first and
        /// Enable last, then the numeric components are re-evaluated.
        /// </summary>
        private void SetFilterState(ParametricFilterType type, double frequency, double gain, double q, double slope, bool enable)
        {
            Type.EditableState = type;

            Frequency.EditableState = frequency;
            Gain.EditableState = gain;
            Q.EditableState = q;
            Slope.EditableState = slope;
            Enable.EditableState = enable;

            ReEvaluateEditableStates();
        }

        /// <summary>
        /// Touches only the remote side, leaving editable state as it is; used when the device
        /// reports its status.
        /// </summary>
        private void SetRemoteFilterState(ParametricFilterType type, double frequency, double gain, double q, double slope, bool enable)
        {
            Type.UpdateRemoteState(type);

            Frequency.UpdateRemoteState(frequency);
            Gain.UpdateRemoteState(gain);
            Q.UpdateRemoteState(q);
            Slope.UpdateRemoteState(slope);
            Enable.UpdateRemoteState(enable);
        }

        /// <summary>
        /// Built from editable values, so the plotted response follows the user's edits rather than
        /// what the device last reported.
        /// </summary>
        protected override IFilterCoefficients ComputeCoefficients()
        {
            return Parametric.GetCoefficients(Audio.Common.Filters.Enums.FiltersDefinition.D32x32, Type.EditableState, Frequency.EditableState, Gain.EditableState, Q.EditableState, Slope.EditableState );
        }

        /// <summary>
        /// When the locking state changes, the handler does nothing if the filter has no
        /// KDSPAmplifier parent. Otherwise it reads the channel's full locking set, replaces this
        /// band's entry, and sends the whole set in one SetChannelLocking command with the 250 ms
        /// delay.
        /// </summary>
        protected override RemoteableComponent< LockingType > CreateLockingComponent()
        {
            return new RemoteableComponent.WithCommand< LockingType >( this, (Layer.Equalizer.GetStateDetails< EnumerableStateDetails< LockingType > >( Components.Descriptors.ParametricLockingStateDescriptor.Instance )), ( value ) => 
            {
                KDSPAmplifier amplifier = ParentOrDefault< KDSPAmplifier >();

                if ( amplifier == null )
                    return;            

                KDSPChannel channel = ( ( KDSPOutputEqualizer )Layer.Equalizer ).Channel;
                
                Audio.Common.KDSP.ChannelLockingParametersCollection lockingParamsCollection = channel._GetChannelLockingParameters();
                // Only this band's entry is overwritten, so the other bands' locking values go out
                // unchanged in the same command.
                lockingParamsCollection.ParametricFilters[ Id ] = value;

                amplifier.InvokeCommandAndUpdateKDSPCounter( new SetChannelLocking( channel._GetDSPIdentifier() , lockingParamsCollection ), m_InvokeDelay, RESET_DEADLINE );
            } );
        }

        /// <summary>
        /// Yields the inherited components first, then this band's six in a fixed order.
        /// </summary>
        protected override IEnumerable< IComponent > GetComponents()
        {
            foreach ( IComponent component in GetBaseComponents() )
                yield return component;

            yield return Enable;
            yield return Frequency;
            yield return Gain;
            yield return Q;
            yield return Slope;
            yield return Type;
        }

        protected override string GetContainerDescription()
        {
            // The type's description is lowercased and wrapped, so it changes whenever Type's
            // editable state changes.
            return "The " + Type.EditableState.GetDescription().ToLower() + " parametric filter";
        }

        protected override string GetContainerName()
        {
            // An Id of 3 gives "Parametric filter 3".
            return "Parametric filter " + Id.ToString();
        }

        /// <summary>
        /// The base class is initialized first. Locking, used at the end of this method, is not
        /// created here.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            KDSPOutputEqualizer equalizer = ( KDSPOutputEqualizer )Layer.Equalizer;

            // Each command lambda addresses this band by the channel's DSP identifier and Id cast
            // to byte. IsNotInitializing is passed as each component's guard.
            Enable = new RemoteableComponent.WithCommand< bool >( this, ( equalizer.GetStateDetails< BooleanStateDetails >( Components.Descriptors.ParametricEnableStateDescriptor.Instance )), ( bool value ) => 
            {
                ( ( KDSPAmplifier )equalizer.Channel.Module.Amplifier ).InvokeCommandAndUpdateKDSPCounter( new SetEnable( equalizer.Channel._GetDSPIdentifier(), ( byte ) Id, value ) );
            }, IsNotInitializing, "Parametric filter enabling");
                                 
            // The frequency is truncated to a short before sending, so 1000.7 Hz goes out as 1000.
            Frequency = new RemoteableComponent.WithCommand< double >( this, ( equalizer.GetStateDetails< NumericalChangeableStateDetails >( Components.Descriptors.ParametricFrequencyStateDescriptor.Instance )), ( double value ) =>
            {
                ( ( KDSPAmplifier )equalizer.Channel.Module.Amplifier ).InvokeCommandAndUpdateKDSPCounter( new SetFrequency( equalizer.Channel._GetDSPIdentifier(), ( byte ) Id, ( short ) value ) );
            }, IsNotInitializing, "Parametric filter frequency");
                                  
            Gain = new RemoteableComponent.WithCommand< double >( this, ( equalizer.GetStateDetails< NumericalChangeableStateDetails >( Components.Descriptors.ParametricGainStateDescriptor.Instance )), ( double value ) =>  
            {
                ( ( KDSPAmplifier )equalizer.Channel.Module.Amplifier ).InvokeCommandAndUpdateKDSPCounter( new SetGain( equalizer.Channel._GetDSPIdentifier(), ( byte ) Id, value ) );
            }, IsNotInitializing, "Parametric filter gain");
                             
            Q = new RemoteableComponent.WithCommand< double >( this, ( equalizer.GetStateDetails< NumericalChangeableStateDetails >( Components.Descriptors.ParametricQStateDescriptor.Instance )), ( double value ) =>
            {
                ( ( KDSPAmplifier )equalizer.Channel.Module.Amplifier ).InvokeCommandAndUpdateKDSPCounter( new SetQ( equalizer.Channel._GetDSPIdentifier(), ( byte ) Id, value ) );
            }, IsNotInitializing, "Parametric filter Q");

            Slope = new RemoteableComponent.WithCommand< double >( this, ( equalizer.GetStateDetails< NumericalChangeableStateDetails >( Components.Descriptors.ParametricSlopeStateDescriptor.Instance )), ( double value ) =>
            {
                // Slope and Type use the amplifier's plain InvokeCommand, while the other four
                // components go through InvokeCommandAndUpdateKDSPCounter on a KDSPAmplifier cast.
                equalizer.Channel.Module.Amplifier.InvokeCommand( new SetSlope( equalizer.Channel._GetDSPIdentifier(), ( byte ) Id, value ) );
            }, IsNotInitializing, "Parametric filter slope");

            Type = new RemoteableComponent.WithCommand< ParametricFilterType >( this, ( equalizer.GetStateDetails< EnumerableStateDetails< ParametricFilterType > >( Components.Descriptors.ParametricTypeStateDescriptor.Instance )), ( ParametricFilterType value ) =>
            {
                equalizer.Channel.Module.Amplifier.InvokeCommand( new SetType( equalizer.Channel._GetDSPIdentifier(), ( byte ) Id, value ) );
            }, IsNotInitializing, "Parametric filter type");
         
            // While the band is disabled, the generator is told to use flat samples, so the
            // response it produces is flat. It starts from Enable's current value.
            EditableFilterFrequencyResponseGenerator generator = ( EditableFilterFrequencyResponseGenerator ) FrequencyResponseGenerator;
            generator.UseFlatSamples = !Enable.EditableState;

            Enable.ExecuteOnEditableStateChanged( ( s, e ) =>
            {   
                // The argument is cast through object because its declared type is not
                // PropertyChangedEventArgs<bool>.
                PropertyChangedEventArgs< bool > pe = ( PropertyChangedEventArgs< bool > )( object )e;
                generator.UseFlatSamples = !pe.NewValue;
            }  );

            // Every coefficient input invalidates the cached coefficients so ComputeCoefficients
            // runs again. Enable is excluded because it only switches flat samples.
            Frequency.ExecuteOnEditableStateChanged( ( s, e ) => InvalidateCoefficients() );
            Gain.ExecuteOnEditableStateChanged( ( s, e ) => InvalidateCoefficients() );
            Q.ExecuteOnEditableStateChanged( ( s, e ) => InvalidateCoefficients() );
            Slope.ExecuteOnEditableStateChanged( ( s, e ) => InvalidateCoefficients() );
            Type.ExecuteOnEditableStateChanged( ( s, e ) => InvalidateCoefficients() );

            // Every component, Locking included, asks for synchronization when its editable state
            // is about to change, but only when the amplifier is not initializing.
            Enable.RequestSynchronizeOnEditableStateChanging( IsNotInitializing );
            Frequency.RequestSynchronizeOnEditableStateChanging( IsNotInitializing );
            Gain.RequestSynchronizeOnEditableStateChanging( IsNotInitializing );
            Q.RequestSynchronizeOnEditableStateChanging( IsNotInitializing );
            Slope.RequestSynchronizeOnEditableStateChanging( IsNotInitializing );
            Type.RequestSynchronizeOnEditableStateChanging( IsNotInitializing );
            Locking.RequestSynchronizeOnEditableStateChanging( IsNotInitializing );
        }
        
        /// <summary>
        /// Loads this band from a preset by setting editable state, so each assignment can trigger
        /// the same commands as a user edit. The locking value comes from the collection's separate
        /// Locking section.
        /// </summary>
        protected override void OnImportParameters( ChannelParametersCollection collection )
        {
            ParametricFilterParametersCollection parametricFilterCollection = collection.ParametricFilters[ Id ];

            Enable.EditableState = parametricFilterCollection.IsEnabled;

            Frequency.EditableState = parametricFilterCollection.Frequency;
            Gain.EditableState = parametricFilterCollection.Gain;
            Q.EditableState = parametricFilterCollection.Q;
            Slope.EditableState = parametricFilterCollection.Slope;

            Type.EditableState = parametricFilterCollection.Type;

            Locking.EditableState = collection.Locking.ParametricFilters[ Id ];
        }
        
        /// <summary>
        /// Only the remote side is invalidated. Editable values survive the link loss so they can
        /// be realigned or resent later.
        /// </summary>
        protected override void OnLinkDown()
        {
            Enable.InvalidateRemoteState();
            
            Frequency.InvalidateRemoteState();
            Gain.InvalidateRemoteState();
            Q.InvalidateRemoteState();
            Slope.InvalidateRemoteState();
            
            Type.InvalidateRemoteState();

            Locking.InvalidateRemoteState();
        }

        protected override void OnPopulateLockingParameters( ChannelLockingParametersCollection collection )
        {
            collection.ParametricFilters[ Id ] = Locking.EditableState;
        }

        /// <summary>
        /// Copies editable values into this band's preset entry, then fills the locking part of the
        /// same collection.
        /// </summary>
        protected override void OnPopulatePresetParameters( ChannelParametersCollection collection )
        {
            ParametricFilterParametersCollection filterCollection = collection.ParametricFilters[ Id ];
            
            filterCollection.IsEnabled = Enable.EditableState;
            filterCollection.Type = Type.EditableState;
            filterCollection.Frequency = Frequency.EditableState;
            filterCollection.Q = Q.EditableState;
            filterCollection.Gain = Gain.EditableState;
            filterCollection.Slope = Slope.EditableState;

            _PopulateLockingParameters( collection.Locking );
        }

        /// <summary>
        /// Makes all seven components' remote state equal their editable state without sending any
        /// command.
        /// </summary>
        protected override void OnRealignRemoteStateFromEditableState()
        {
            Enable.UpdateRemoteState( Enable.EditableState );
            Frequency.UpdateRemoteState( Frequency.EditableState );
            Gain.UpdateRemoteState( Gain.EditableState );
            Q.UpdateRemoteState( Q.EditableState );
            Slope.UpdateRemoteState( Slope.EditableState );
            Type.UpdateRemoteState( Type.EditableState );
            Locking.UpdateRemoteState( Locking.EditableState );
        }
      
        /// <summary>
        /// Applies a device report to remote state. If the reported type is not a defined enum
        /// value, the editable type is kept and pushed back to the device through
        /// RequestSynchronize, and the band is recorded as disabled. Frequency, gain, Q and slope
        /// are still taken from the report. Always returns true.
        /// </summary>
        protected override bool OnUpdateChannelStatusOperationHandler( UpdateChannelStatus operation )
        {
            ParametricFilterParametersCollection parametricFilterParametersCollection = operation.Parameters.ParametricFilters[ Id ];

            bool isFilterTypeOutOufRange = !parametricFilterParametersCollection.Type.IsDefined();
            ParametricFilterType parametricFilterType;

            if ( isFilterTypeOutOufRange )
            {
                parametricFilterType = Type.EditableState;

                // This operation is invalid because at least one parameters are bad.
                // We need to force the KDSP to the current state.
                Type.RequestSynchronize( parametricFilterType ); 
            }
            else
            {
                parametricFilterType = parametricFilterParametersCollection.Type;
            }

            double frequency = parametricFilterParametersCollection.Frequency;
            double gain = parametricFilterParametersCollection.Gain;
            double q = parametricFilterParametersCollection.Q;
            double slope = parametricFilterParametersCollection.Slope;
            // Forced to false when the type is out of range, even if the device reported the band
            // as enabled.
            bool enable = isFilterTypeOutOufRange ? false : parametricFilterParametersCollection.IsEnabled;
            
            SetRemoteFilterState( parametricFilterType, frequency, gain, q, slope, enable );
            Locking.UpdateRemoteState( operation.Parameters.Locking.ParametricFilters[ Id ] );

            return true;
        }

        /// <summary>
        /// Uses the same inputs as ComputeCoefficients. If one is changed without the other, cached
        /// coefficients could belong to a different filter.
        /// </summary>
        public override CacheKey GetCacheKey()
        {
            return new CacheKey(Audio.Common.Filters.Enums.FiltersDefinition.D32x32, Type.EditableState, Frequency.EditableState, Gain.EditableState, Q.EditableState, Slope.EditableState );
        }

        /// <summary>
        /// Appends a version-2 buffer to the base status. The layout is a version byte, the type as
        /// Int16, four doubles (frequency, gain, Q, slope) and then the enable flag.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            BaseStatus status = base.GetStatus(operation);

            using ( SerializationWriter serialization = new SerializationWriter() )
            {
                // This write order must match case 2 in SetStatus.
                serialization.Write( ( byte )2 /* Serialization version */);
                serialization.Write( ( short )Type.EditableState );
                
                serialization.Write( Frequency.EditableState );
                serialization.Write( Gain.EditableState );
                serialization.Write( Q.EditableState );
                serialization.Write( Slope.EditableState );
                serialization.Write( Enable.EditableState );

                status.Registry.Add( "buf", serialization.ToArray() );
            }

            return status;
        }

        /// <summary>
        /// Restores editable values from the "buf" buffer. Version 1 stores enable first and the
        /// type last as Int16. Version 2 matches GetStatus. Any other version byte reads enable
        /// first and the type as a name string parsed by Enum.Parse, which throws on a name the
        /// enum does not define.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus( status, operation );

            object obj;

            // If the status is null, the key is absent, or the value is not a byte array, only
            // base.SetStatus takes effect.
            if ( status != null && status.Registry.TryGetValue( "buf", out obj ) )
            {
                byte[] serializedBytes = obj as byte[];

                if ( serializedBytes != null )
                {
                    using (SerializationReader serialization = new SerializationReader(serializedBytes))
                    {
                        byte serializer = serialization.ReadByte();

                        bool enable;

                        double frequency;
                        double gain;
                        double q;
                        double slope;
                        
                        ParametricFilterType type;

                        switch ( serializer )
                        {
                            case 1:
                                enable = ( bool )serialization.ReadBoolean();

                                frequency = serialization.ReadDouble();
                                gain = serialization.ReadDouble();
                                q = serialization.ReadDouble();
                                slope = serialization.ReadDouble();
                                
                                type = ( ParametricFilterType )serialization.ReadInt16();

                                break;

                            case 2:
                                type = ( ParametricFilterType )serialization.ReadInt16();

                                frequency = serialization.ReadDouble();
                                gain = serialization.ReadDouble();
                                q = serialization.ReadDouble();
                                slope = serialization.ReadDouble();

                                enable = ( bool )serialization.ReadBoolean();

                                break;

                            default:
                                enable = ( bool )serialization.ReadBoolean();

                                frequency = serialization.ReadDouble();
                                gain = serialization.ReadDouble();
                                q = serialization.ReadDouble();
                                slope = serialization.ReadDouble();

                                type = ( ParametricFilterType )Enum.Parse( typeof( ParametricFilterType ), serialization.ReadString() );

                                break;
                        }

                        // Goes through editable state, so restoring a status can send commands
                        // when the amplifier is not initializing. Q passes through the Round
                        // extension with 1 before it is applied.
                        SetFilterState( type, frequency, gain, q.Round(  1 ), slope, enable );
                    }
                }
            }
        }

        /// <summary>
        /// Null checks allow a call before InitializeComponents has created the components. Locking
        /// is not reset.
        /// </summary>
        public override void Reset()
        {
            if ( Frequency != null && Frequency.StateDetails != null )
                Frequency.EditableState = Frequency.StateDetails.Default;

            if ( Q != null && Q.StateDetails != null )
                Q.EditableState = Q.StateDetails.Default;

            if ( Slope != null && Slope.StateDetails != null )
                Slope.EditableState = Slope.StateDetails.Default;

            if ( Gain != null && Gain.StateDetails != null )
                Gain.EditableState = Gain.StateDetails.Default;

            if ( Enable != null && Enable.StateDetails != null )
                Enable.EditableState = Enable.StateDetails.Default;

            if ( Type != null && Type.StateDetails != null )
                Type.EditableState = Type.StateDetails.Default;
        }

        /// <summary>
        /// Turns the band off but keeps its frequency, gain, Q, slope and type.
        /// </summary>
        public override void Disable()
        {
            if ( Enable != null )
                Enable.EditableState = false;
        }
    }
}
