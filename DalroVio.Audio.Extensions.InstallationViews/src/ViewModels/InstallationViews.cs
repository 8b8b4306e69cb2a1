/*
 * Conducts a shell pane with two sections, WebViews and AppViews, and a toolbar, with WebViews
 * active from the start. A selection passed to EditItemsProperties chooses a properties editor by
 * the exact runtime type shared by every selected item. The editors come from a fixed map of
 * shared instances, and mixed or unmapped selections fall back to InvalidSelectionEditor. System
 * mode changes from the IoC provider are re-raised as this pane's own SystemMode notification.
 * Reset clears the panes and then IDManager, while saved status holds only the WebViews section,
 * under the "WebViews" key.
 */
using DalroVio.Audio.Windows;
using System.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Armonia.UI.Shell;
using Armonia.UI.ViewModels.Shell;
using Armonia.UI.Workspace;

using Caliburn.Micro;

using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews.Manager;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Properties;
using DalroVio.Entities;
using DalroVio.Events;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels
{
    /// <summary>
    /// Exported through MEF; the importing constructor builds both sections and the toolbar, and
    /// hooks the system mode event.
    /// </summary>
    [Export]
    public class InstallationViews : ShellConductorPane<IInstallationViewsSection>, IStatusAware, IHaveToolbar
    {
        /// <summary>
        /// The shell reads the toolbar through IHaveToolbar as an untyped object; it is the same
        /// instance as the typed ToolBar property.
        /// </summary>
        object IHaveToolbar.Toolbar => ToolBar;

        public WebViews WebViews { get; }

        public AppViews AppViews { get; }

        /// <summary>
        /// Alias of the conductor's Items for binding, so adding to Panes adds conductor items.
        /// </summary>
        public BindableCollection<IInstallationViewsSection> Panes => Items;

        public InstallationViewsToolbar ToolBar { get; }

        public BaseProprtiesEditor CurrentPropertiesEditor
        {
            get => m_currentPropertiesEditor;
            // Private, so only EditItemsProperties changes it; the reference check stops picking
            // the same editor again from raising a change notice.
            private set
            {
                if ( ReferenceEquals( m_currentPropertiesEditor, value ) )
                {
                    return;
                }

                m_currentPropertiesEditor = value;
                NotifyOfPropertyChange( () => CurrentPropertiesEditor );
            }
        }

        /// <summary>
        /// Read from the provider on every get rather than stored, so the notice raised from the
        /// mode-changed handler makes bindings fetch the new value.
        /// </summary>
        public SystemMode SystemMode => IoC.Get<IProvideSystemMode>().SystemMode;

        #region Private Properties

        /// <summary>
        /// Keys are exact runtime types, so a subclass of a mapped type finds no entry and gets
        /// InvalidSelectionEditor; each value is the editor's shared Instance, reused across
        /// selections.
        /// </summary>
        private readonly Dictionary<Type, BaseProprtiesEditor> m_availableEditors = new()
                                                                                    {
                                                                                            {
                                                                                                    typeof( AppView ),
                                                                                                    AppViewEditor
                                                                                                            .Instance
                                                                                            },
                                                                                            {
                                                                                                    typeof( WebView ),
                                                                                                    WebViewEditor
                                                                                                            .Instance
                                                                                            },
                                                                                            {
                                                                                                    typeof(
                                                                                                            SubZoneControl
                                                                                                    ),
                                                                                                    SubZoneControlEditor
                                                                                                            .Instance
                                                                                            },
                                                                                            {
                                                                                                    typeof(
                                                                                                            ZoneControl
                                                                                                    ),
                                                                                                    ZoneControlEditor
                                                                                                            .Instance
                                                                                            },
                                                                                            {
                                                                                                    typeof(
                                                                                                            MultiZoneControl
                                                                                                    ),
                                                                                                    MultiZoneControlEditor
                                                                                                            .Instance
                                                                                            },
                                                                                            {
                                                                                                    typeof(
                                                                                                            SceneControl
                                                                                                    ),
                                                                                                    SceneControlEditor
                                                                                                            .Instance
                                                                                            },
                                                                                            {
                                                                                                    typeof(
                                                                                                            OnOffControl
                                                                                                    ),
                                                                                                    OnOffControlEditor
                                                                                                            .Instance
                                                                                            },
                                                                                            {
                                                                                                    typeof(
                                                                                                            SpeakerControl
                                                                                                    ),
                                                                                                    SpeakerControlEditor
                                                                                                            .Instance
                                                                                            },
                                                                                            {
                                                                                                    typeof(
                                                                                                            PictureControl
                                                                                                    ),
                                                                                                    PictureControlEditor
                                                                                                            .Instance
                                                                                            },
                                                                                    };

        private BaseProprtiesEditor m_currentPropertiesEditor;

        [ImportingConstructor]
        public InstallationViews( IAudioPluginHost host, IShell shell )
                : base( new Guid( "233A45FB-137F-4F42-ABC2-2C0786FD8DC5" ), true )
        {
            Priority = 10;

            //panes
            WebViews = new WebViews( this );
            AppViews = new AppViews( this );
            // WebViews is added first and activated before the toolbar exists, because the
            // toolbar's constructor compares Parent.ActiveItem with Parent.WebViews to set its
            // initial delete state.
            Panes.Add( WebViews );
            Panes.Add( AppViews );
            ActivateItem( WebViews );

            //toolbar
            ToolBar = new InstallationViewsToolbar( this );
			
            // Bridges the provider's event to this pane's own SystemMode property change.
            IoC.Get<IProvideSystemMode>().SystemModeChanged += IProvideSystemMode_SystemModeChanged;
        }

        private void IProvideSystemMode_SystemModeChanged( object sender, EventArgsWrapper<SystemMode> e )
        {
            NotifyOfPropertyChange( () => SystemMode );
        }

        /// <summary>
        /// Returns true with a null type for a null list, an empty list or a list of only nulls,
        /// and true with that type when every item has the same exact runtime type. Any mix of
        /// types, or of null and non-null items in either order, returns false with a null type.
        /// For example [WebView, WebView] gives true and WebView, while [WebView, null] and [null,
        /// WebView] both give false.
        /// </summary>
        private static bool tryGetElementType( IEnumerable items, out Type itemsType )
        {
            itemsType = null;

            if ( items is null )
            {
                return true;
            }

            var nullFound = false;
            foreach ( var item in items )
            {
                // Once a type is fixed, every further item must match it exactly; a null item
                // yields a null type and so fails here.
                if ( itemsType is not null )
                {
                    if ( ReferenceEquals( item?.GetType(), itemsType ) )
                    {
                        continue;
                    }

                    itemsType = null;
                    return false;
                }

                if ( ReferenceEquals( item?.GetType(), null ) )
                {
                    nullFound = true;
                }
                else if ( nullFound )
                {
                    itemsType = null;
                    return false;
                }

                // Stays null while only nulls have been seen, so the first non-null item sets the
                // type.
                itemsType = item?.GetType();
            }

            return true;
        }


        /// <summary>
        /// Hands the entities to the IoC-resolved workspace with this pane as the caller, plus the
        /// given title and name.
        /// </summary>
        internal void SelectEntityInWorkspace<T>( string title, string name, IEnumerable<T> entities ) where T : IEntity
        {
            IoC.Get<IWorkspace>().SelectEntity( this, title, name, entities );
        }

        /// <summary>
        /// The params array goes on as an IList, so calling with no arguments passes an empty
        /// array, which clears the editor.
        /// </summary>
        public void EditItemsProperties( params object[] itemsToEdit )
        {
            EditItemsProperties( ( IList )itemsToEdit );
        }

        public void EditItemsProperties( IList itemsToEdit )
        {
            // The editor shown so far is always called with null before the new selection is
            // examined, even when it will be chosen again.
            CurrentPropertiesEditor?.EditItemsProperties( null );

            if ( tryGetElementType( itemsToEdit, out var itemType ) )
            {
                // Empty, null or all-null selection: no editor is shown.
                if ( ReferenceEquals( itemType, null ) )
                {
                    CurrentPropertiesEditor = null;
                    return;
                }

                // Uniform mapped selection, e.g. two WebView items pick WebViewEditor.Instance,
                // which then receives the whole list.
                if ( m_availableEditors.TryGetValue( itemType, out var editor ) )
                {
                    CurrentPropertiesEditor = editor;
                    editor.EditItemsProperties( itemsToEdit );
                    return;
                }
                else
                {
                    // Every item shares one type, but it has no entry in the map.
                    CurrentPropertiesEditor = InvalidSelectionEditor.Instance;
                    return;
                }
            }

            // Reached only when the selection mixes types, or mixes nulls with items.
            CurrentPropertiesEditor = InvalidSelectionEditor.Instance;
        }

        #endregion Private Properties

        /// <summary>
        /// Resets each section in Items, WebViews and AppViews as built here, and only then calls
        /// IDManager.Reset.
        /// </summary>
        public void Reset()
        {
            foreach ( var pane in Items )
            {
                pane.Reset();
            }

            IDManager.Reset();
        }

        /// <summary>
        /// AppViews contributes nothing to the saved status; only WebViews is stored, under the
        /// "WebViews" registry key.
        /// </summary>
        public BaseStatus GetStatus( StatusOperation operation = StatusOperation.None )
        {
            return new BaseStatus
                   {
                           Registry = { ["WebViews"] = WebViews.GetStatus( operation ) }
                   };
        }

        /// <summary>
        /// A missing key leaves WebViews as it is; a value under the key that is not a BaseStatus
        /// reaches WebViews.SetStatus as null because of the as cast.
        /// </summary>
        public void SetStatus( BaseStatus status, StatusOperation operation = StatusOperation.None )
        {
            if ( status.Registry.ContainsKey( "WebViews" ) )
            {
                WebViews.SetStatus( status.Registry["WebViews"] as BaseStatus, operation );
            }
        }
    }
}
