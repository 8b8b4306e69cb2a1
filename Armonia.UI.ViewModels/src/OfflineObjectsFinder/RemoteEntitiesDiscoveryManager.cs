/*
 * Tracks whether every remote entity relevant to the finder's current mode is running
 * identification (blinking), and offers bulk add-and-link, remove-and-unlink and blink toggling
 * over that same mode-filtered set. The constructor subscribes to the finder's property changes,
 * to the audio system's wrapper added and removed events and to each existing wrapper's property
 * changes, and each of these recomputes AreAllCurrentBlinking. Mode picks the filter:
 * speakers-on-side selects amplifiers, amplifier-on-side selects powered speakers, and any other
 * mode selects nothing. Disposal undoes all of these subscriptions, including those on wrappers
 * still in the system.
 */
using Armonia.UI.OfflineObjFinder;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.BaseImplementations;
using DalroVio.Entities.ActiveSpeakers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Windows;

namespace Armonia.UI.ViewModels.OfflineObjectsFinder
{
    public class RemoteEntitiesDiscoveryManager : DisposablePropertyChangedBase
    {
        readonly AudioSystem m_audioSystem;

        /// <summary>
        /// True only when the mode-filtered set is non-empty and every member of it has
        /// IdentificationRunning set.
        /// </summary>
        bool m_areAllCurrentBlinking;

        public OfflineObjectsFinder Finder
        {
            get;
        }

        public bool AreAllCurrentBlinking
        {
            get => m_areAllCurrentBlinking;

            private set
            {
                SetPropertyValueWithPropertyEvents( value, ref m_areAllCurrentBlinking, nameof( AreAllCurrentBlinking ) );
            }
        }

        /// <summary>
        /// Resolved from the IoC container on each read rather than stored.
        /// </summary>
        public IWsMatchPlugin MatchPlugin => IoC.Get<IWsMatchPlugin>( );

        public RemoteEntitiesDiscoveryManager( OfflineObjectsFinder finder )
        {
            Finder = finder;
            Finder.PropertyChanged += finder_PropertyChanged;

            m_audioSystem = Finder.Shell.AudioHost.AudioSystem;
            m_audioSystem.RemoteEntityWrapperAdded += audioSystem_RemoteEntityWrapperAdded;
            m_audioSystem.RemoteEntityWrapperRemoved += audioSystem_RemoteEntityWrapperRemoved;

            // Wrappers present before construction get the handler here; later ones get it in the
            // added handler.
            foreach( var remoteEntity in m_audioSystem.RemoteEntities )
                remoteEntity.PropertyChanged += remoteEntity_PropertyChanged;
        }

        void audioSystem_RemoteEntityWrapperAdded( object sender, RemoteEntityWrapperAddedEventArgs e )
        {
            // To avoid double parsing in case was already added.
            e.Wrapper.PropertyChanged -= remoteEntity_PropertyChanged;
            e.Wrapper.PropertyChanged += remoteEntity_PropertyChanged;

            updateAreAllCurrentBlinking( );
        }

        void audioSystem_RemoteEntityWrapperRemoved( object sender, RemoteEntityWrapperRemovedEventArgs e )
        {
            e.Wrapper.PropertyChanged -= remoteEntity_PropertyChanged;

            updateAreAllCurrentBlinking( );
        }

        void finder_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            if( e.PropertyName == nameof( OfflineObjectsFinder.Mode ) )
            {
                updateAreAllCurrentBlinking( );
            }
        }

        /// <summary>
        /// Set only while ToggleBlinkCurrent issues identify calls, so IdentificationRunning
        /// changes raised during that loop are ignored and a half-updated set cannot recompute the
        /// flag before the final value is assigned.
        /// </summary>
        bool m_blinkIsChanging;

        void remoteEntity_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            if( !m_blinkIsChanging )
            {
                if( e.PropertyName == nameof( RemoteEntityWrapper.IdentificationRunning ) )
                {
                    updateAreAllCurrentBlinking( );
                }
            }
        }

        /// <summary>
        /// Null means the current mode has no matching entities; callers treat it as an empty set
        /// or return early.
        /// </summary>
        Func<RemoteEntityWrapper, bool> getCurrentModeFilter( )
        {
            switch( Finder.Mode )
            {
                case OfflineObjFinderMode.SpeakersOnSide:
                    return IsAmplifier;

                case OfflineObjFinderMode.AmplifierOnSide:
                    return IsPoweredSpeaker;

                default:
                    return null;
            }
        }

        List<RemoteEntityWrapper> getCurrentRemoteEntities( )
        {
            var filter = getCurrentModeFilter( );

            if( filter != null )
                return m_audioSystem.RemoteEntities.Where( filter ).ToList( );

            // An unfiltered mode yields an empty list, which forces the flag to false.
            return new List<RemoteEntityWrapper>( );
        }

        void updateAreAllCurrentBlinking( )
        {
            var remoteEntities = getCurrentRemoteEntities( );

            // The Count check is needed because All on an empty list returns true; with zero
            // matching entities the flag is false, not true.
            AreAllCurrentBlinking = remoteEntities.Count > 0 && remoteEntities.All( x => x.IdentificationRunning );
        }

        protected override void DisposeManagedResources( )
        {
            Finder.PropertyChanged -= finder_PropertyChanged;
            m_audioSystem.RemoteEntityWrapperAdded -= audioSystem_RemoteEntityWrapperAdded;
            m_audioSystem.RemoteEntityWrapperRemoved -= audioSystem_RemoteEntityWrapperRemoved;

            // Only wrappers currently in the system are unsubscribed; removed ones were already
            // detached in the removed handler.
            foreach( var remoteEntity in m_audioSystem.RemoteEntities )
                remoteEntity.PropertyChanged -= remoteEntity_PropertyChanged;

            base.DisposeManagedResources( );
        }

        public void AddAndLinkCurrent( )
        {
            var filter = getCurrentModeFilter( );

            if( filter == null )
                return;

            var list = m_audioSystem.RemoteEntities.Where( filter ).ToList( );
            // The second argument is true only in AmplifierOnSide mode.
            Finder.Shell.AddAndLink( list, Finder.Mode == OfflineObjFinderMode.AmplifierOnSide );
        }

        public void AddAndLinkOnCurrentSide( RemoteEntityWrapper wrapper )
        {
            Finder.Shell.AddAndLink( wrapper, Finder.Mode == OfflineObjFinderMode.AmplifierOnSide );
        }

        public static bool IsAmplifier( RemoteEntityWrapper wrapper )
        {
            var model = wrapper.Model;
            // A null model counts as an amplifier, and so does any model that is neither an active
            // speaker nor a touch panel, including a view-host standalone model.
            return model == null || (model is IActiveSpeakerModel || model is DalroVio.Audio.Entities.PhysicalEntities.ITouchPanelModel) == false;
        }

        public static bool IsPoweredSpeaker( RemoteEntityWrapper wrapper )
        {
            var model = wrapper.Model;
            // A null model and a view-host standalone model also pass IsAmplifier, so such
            // wrappers appear in both modes' sets.
            return model == null || model is IActiveSpeakerModel || model is DalroVio.Audio.Entities.PhysicalEntities.ITouchPanelModel || model is DalroVio.Audio.Entities.PhysicalEntities.IViewHostStandaloneModel;
        }

        public bool IsValidForCurrentMode( RemoteEntityWrapper wrapper )
        {
            // With no filter the invocation yields null, and null compared with true gives false.
            return getCurrentModeFilter( )?.Invoke( wrapper ) == true;
        }

        public void RemoveCurrentRemoteEntities( )
        {
            var filter = getCurrentModeFilter( );

            if( filter == null )
                return;

            var list = m_audioSystem.RemoteEntities.Where( filter ).ToList( );
            Finder.Shell.RemoveAndUnlink( list );
        }

        public void RemoveCurrentRemoteEntitiesExceptThis( RemoteEntityWrapper wrapper )
        {
            var filter = getCurrentModeFilter( );

            if( filter == null )
                return;

            // The exclusion is by reference; if the given wrapper is not in the filtered set, the
            // whole set is removed.
            var list = m_audioSystem.RemoteEntities.Where( filter ).Where( x => x != wrapper ).ToList( );
            Finder.Shell.RemoveAndUnlink( list );
        }

        public void ToggleBlinkCurrent( )
        {
            var remoteEntities = getCurrentRemoteEntities( );

            if( remoteEntities.Count == 0 )
                return;

            // If all are blinking, every one is stopped; otherwise every one is started, including
            // those already blinking.
            var newState = !AreAllCurrentBlinking;

            m_blinkIsChanging = true;

            foreach( var remoteEntity in remoteEntities )
                m_audioSystem.IdentifyRemoteEntity( remoteEntity.UniqueId, newState );

            // Assigned directly instead of recomputed, while the guard is still set.
            AreAllCurrentBlinking = newState;

            m_blinkIsChanging = false;
        }
    }
}
