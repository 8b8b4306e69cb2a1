using P = DalroVio;
using PM = DalroVio.MVVM;
using PMW = DalroVio.MVVM.Windows;
using PAW = DalroVio.Audio.Windows;
using Caliburn.Micro;
using Armonia.UI.StatusBar;
using Armonia.UI.Options;
using Armonia.UI.Menu;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Entities;
using DalroVio.Collections;
using DalroVio.Events;
using System;
using System.Collections.Generic;
using System.Windows;
using DalroVio.Entities.Interfaces;
using DalroVio.MVVM.Enums;
using DalroVio.Audio.Entities.Interfaces;
using System.Threading.Tasks;
using DalroVio.ComponentModel;
using DalroVio.Interfaces;

namespace Armonia.UI.Shell
{
    /// <summary>
    /// Describes the IShell instance
    /// </summary>
    public interface IShell : PMW.Interfaces.IConductor<IShellPane>, IScreen, PM.Interfaces.IHaveImageResource, IApplicationBusyManager
    {
        #region Public events

        /// <summary>
        /// Occurs when the shell is about to deactivate.
        /// </summary>
        event EventHandler<DeactivationEventArgs> AttemptingDeactivation;

        /// <summary>
        /// Occurs whenever a copy operation is on request
        /// </summary>
        event EventHandler<DalroVio.Events.EventArgsWrapper<IEnumerable<object>>> OnCopy;

        /// <summary>
        /// Occurs whenever a paste operation is on request
        /// </summary>
        event EventHandler<DalroVio.Events.EventArgsWrapper<IEnumerable<object>>> OnPaste;

        /// <summary>
        /// Occurs before a lightweight property of an entity undergoes a change
        /// </summary>
        event EventHandler<PropertyChangingEventArgs<object>> PropertyChanging;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets a bool to indicate whether the ui shell
        /// should record the workflow (Automatic testing)
        /// </summary>
        bool IsAutoTestRunning { get; set; }

        /// <summary>
        /// Gets the shell panes
        /// </summary>
        BindableCollection<IShellPane> Panes { get; }

        /// <summary>
        /// Gets the status bar
        /// </summary>
        IStatusBar StatusBar { get; }

        /// <summary>
        /// Gets the options pane
        /// </summary>
        IOptionsPane OptionsPane { get; }

        /// <summary>
        /// Gets or sets the selected pane oin the shell panes collection
        /// </summary>
        IShellPane SelectedPane { get; set; }

        /// <summary>
        /// Gets the main system pane inférace
        /// </summary>
        IMainShellPane MainSystemPane { get; }

        /// <summary>
        /// Gets the audio host
        /// </summary>
        PAW.IAudioPluginHost AudioHost { get; }

        /// <summary>
        /// Gets the menu
        /// </summary>
        IMenu Menu { get; }

        /// <summary>
        /// Gets the ribbon (its sections, and the menu it shows)
        /// </summary>
        Armonia.UI.Ribbon.IRibbon Ribbon { get; }

        /// <summary>
        /// Gets or sets a bool value that indicates whether to lock user interactions or not from the Ui
        /// </summary>
        bool LockUserInteraction { get; set; }

        /// <summary>
        /// Gets the last preview path (if any)
        /// </summary>
        string LastPreviewPath { get; }

        /// <summary>
        /// Gets the containter of menu for More Sub Item Menu
        /// </summary>
        IActionMenuItem MoreSubMenu { get; }

        #endregion

        #region Public methods

        /// <summary>
        /// Activates an item
        /// </summary>
        /// <param name="item">The item to activate</param>
        /// <param name="select">Indicates whether to select the corresponding pane or not</param>
        void ActivateItem(IShellPane item, bool select = true);

        /// <summary>
        /// Shows the help for the application.
        /// </summary>
        void ShowHelp();

        /// <summary>
        /// Prints the details of the current system (its entities and their settings)
        /// </summary>
        /// <param name="preview">Whether the report is asked for from its preview (the system details print preview pane asks with false); the report is printed through the program's print service, which shows the print dialog first in either case</param>
        void Print(bool preview);

        #region System

        #region Docking

        /// <summary>
        /// The Can* members pair with the operations below them. Callers test the Can* method
        /// before invoking the operation.
        /// </summary>
        bool CanShowDetails(IEntity entity);

        bool CanShowSystemStatus();

        bool CanShowDetailsFromWidget(IEntity entity);

        /// <summary>
        /// Gets or sets a flag indicating whether to show the blur layer or not
        /// </summary>
        bool ShowBlur { get; set; }

        /// <summary>
        /// Shows the entity details pane
        /// </summary>
        /// <param name="entity">The entity to show details for</param>
        IShellPane ShowDetails(IEntity entity);

        /// <summary>
        /// Hides the entity details pane
        /// </summary>
        /// <param name="entity">The entity details to hide</param>
        void HideDetails(IEntity entity);

        /// <summary>
        /// Shows all previously docked shell panes
        /// </summary>
        void ShowAllDetails();

        /// <summary>
        /// Shows system status
        /// </summary>
        void ShowSystemStatus(bool readyForUpdate = false);

        /// <summary>
        /// Hides all docked shell panes
        /// </summary>
        void HideAllDetails();

        /// <summary>
        /// Unpins all shell panes
        /// </summary>
        void UnpinAllPanes();

        /// <summary>
        /// Pins all shell panes
        /// </summary>
        void PinAllPanes();

        /// <summary>
        /// Closes all panes according to the docking mode as specified
        /// </summary>
        /// <param name="mode">The docking mode of panes to close</param>
        void CloseAllPanes(DockingMode mode = DockingMode.Document | DockingMode.Details);

        #endregion

        #region Remove entities

        /// <summary>
        /// Check with CanRemoveEntities before calling RemoveEntities with the same set.
        /// </summary>
        bool CanRemoveEntities(IEnumerable<IEntity> entities);
        void RemoveEntities(IEnumerable<IEntity> entities);

        #endregion

        #endregion

        #region Remote

        #region Discovery

        /// <summary>
        /// Begins the discovery procedure on remote entities, if any
        /// </summary>
        void DiscoveryRemoteEntities();
        #endregion

        #region Add and link

        #region Un-routed
        /// <summary>
        /// The overloads without speakerSide leave that choice to the implementation.
        /// </summary>
        bool CanAddAndLink(RemoteEntityWrapper remoteEntity);
        Task AddAndLink(RemoteEntityWrapper remoteEntity, bool speakerSide);
        Task AddAndLink(RemoteEntityWrapper remoteEntity);
        Task AddAndLink(IEnumerable<RemoteEntityWrapper> remoteEntities, bool speakerSide);
        Task AddAndLink(IEnumerable<RemoteEntityWrapper> remoteEntities);
        #endregion

        /// <summary>
        /// Adds and links every discovered remote entity, in the order given by sortBy.
        /// </summary>
        void AddAndLinkAll(RemoteEntitySortBy sortBy = RemoteEntitySortBy.ModelSerial);

        #endregion

        #region Remove and unlink
        void RemoveAndUnlink(RemoteEntityWrapper remoteEntity);
        void RemoveAndUnlink(IEnumerable<RemoteEntityWrapper> remoteEntities);
        void RemoveAndUnlinkAll();
        #endregion

        #region Link and unlink

        #region Link
        /// <summary>
        /// Check before Link. TryLink combines Link with EnsureEmulation and returns whether it
        /// succeeded.
        /// </summary>
        bool CanLink(RemoteableEntity remoteableEntity, RemoteEntityWrapper remoteEntity);

        /// <summary>
        /// Ensures that the project is emulated
        /// </summary>
        /// <param name="allowWorkingOffline">A bool value indicating whether to allow working offline or not</param>
        /// <returns>A bool value indicating whether the emulation is really ready or not</returns>
        Task<bool> EnsureEmulation(bool allowWorkingOffline);

        /// <summary>
        /// Links the remote entity with the remoteable entity
        /// </summary>
        /// <param name="remoteableEntity">The remoteable entity</param>
        /// <param name="remoteEntity">The remote entity</param>
        Task Link(RemoteableEntity remoteableEntity, RemoteEntityWrapper remoteEntity);

        /// <summary>
        /// Synthesize a combined Link and ensureEmulation method
        /// </summary>
        /// <param name="remoteableEntity">The remoteable entity</param>
        /// <param name="remoteEntity">The remote entity</param>
        bool TryLink(RemoteableEntity remoteableEntity, RemoteEntityWrapper remoteEntity);
        #endregion

        #region Unlink
        /// <summary>
        /// Unlinks the link between remote entity and remoteable entities
        /// </summary>
        /// <param name="remoteEntity">The remote entity</param>
        void Unlink(RemoteEntityWrapper remoteEntity);

        /// <summary>
        /// Synthesize a combined Unlink and stop emulation if needed
        /// </summary>
        /// <param name="remoteEntity">The remote entity</param>
        bool TryUnlink(RemoteEntityWrapper remoteEntity);
        #endregion

        #endregion

        #endregion

        #region Entity model pool
        /// <summary>
        /// Adds a new entity in the view/scheme
        /// </summary>
        /// <param name="model">The model representing the entity to be added</param>
        /// <param name="beforeAdd">An optional callback to be called before the added entity has been placed in the view/scheme (result true if handled)</param>
        void AddEntity(IEntityModel model, Func<IEntity, bool> beforeAdd = null);

        /// <summary>
        /// Adds a new entity in the view/scheme respecting the wanted id.
        /// </summary>
        /// <param name="model">The model representing the entity to be added</param>
        /// <param name="id">The wanted ID for this entity.</param>
        /// <param name="beforeAdd">An optional callback to be called before the added entity has been placed in the view/scheme (result true if handled)</param>
        void AddEntity(IEntityModel model, Guid? id, Func<IEntity, bool> beforeAdd = null);

        /// <summary>
        /// Tries to add a new entity in the view/scheme. It may fail for models that don't support adding into the workspace.
        /// </summary>
        /// <param name="model">The model representing the entity to be added</param>
        /// <param name="entity">The new entity created.</param>
        /// <param name="beforeAdd">An optional callback to be called before the added entity has been placed in the view/scheme (result true if handled)</param>
        bool AddEntity(IEntityModel model, out IEntity entity, Func<IEntity, bool> beforeAdd = null);

        /// <summary>
        /// Tries to add a new entity in the view/scheme. It may fail for models that don't support adding into the workspace. This function also respect the wanted id.
        /// </summary>
        /// <param name="model">The model representing the entity to be added</param>
        /// <param name="id">The wanted id for this entity.</param>
        /// <param name="entity">The new entity created.</param>
        /// <param name="beforeAdd">An optional callback to be called before the added entity has been placed in the view/scheme (result true if handled)</param>
        bool AddEntity(IEntityModel model, Guid? id, out IEntity entity, Func<IEntity, bool> beforeAdd = null);

        #endregion

        #region Status

        /// <summary>
        /// Status operations are keyed by tag, so a paste or import should use the same tag as the
        /// copy or export it matches.
        /// </summary>
        bool CanCopyStatus(string tag, IComponentContainer source);
        void CopyStatus(string tag, IComponentContainer source);
        bool CanPasteStatus(string tag, IComponentContainer target);
        void PasteStatus(string tag, IComponentContainer target);
        bool CanExportStatus(string tag, IComponentContainer source);
        void ExportStatus(string tag, IComponentContainer source);
        bool CanImportStatus(string tag, IComponentContainer target);
        void ImportStatus(string tag, IComponentContainer target);

        #endregion

        #region Preset operations

        #region Copy
        bool CanCopy(IEnumerable<object> sources);
        void Copy(IEnumerable<object> sources);
        #endregion

        #region Paste
        bool CanPaste(IEnumerable<object> targets);
        void Paste(IEnumerable<object> targets);
        #endregion

        #region Show display mode
        bool CanShowDisplayMode(IEnumerable<object> targets);
        void ShowDisplayMode(IEnumerable<object> targets);
        #endregion

        #region Export
        bool CanExport(IEnumerable<object> sources);
        void Export(IEnumerable<object> sources);
        #endregion

        #region Export snapshot
        bool CanExportSnapshot(IEnumerable<object> sources);
        void ExportSnapshot(IEnumerable<object> sources);
        #endregion

        #region Import
        bool CanImport(IEnumerable<object> targets);
        void Import(IEnumerable<object> targets);
        #endregion

        #region Import custom fir
        bool CanImportCustomFir(IEnumerable<object> targets);
        void ImportCustomFir(IEnumerable<object> targets);
        #endregion

        #region Reset
        bool CanReset(IEnumerable<object> targets);
        void Reset(IEnumerable<object> targets);
        #endregion

        #region Blink
        bool CanBlink(IEnumerable<object> targets);
        void Blink(IEnumerable<object> targets);
        #endregion

        #region Link
        /// <summary>
        /// modId selects one module. CanApplyLink and Link take one flag per module in modsLinked.
        /// </summary>
        bool CanLink(IEnumerable<object> targets, int modId);
        bool CanApplyLink(IEnumerable<object> targets, List<bool> modsLinked);
        void Link(IEnumerable<object> targets, List<bool> modsLinked, bool mute);
        #endregion

        #region Bypass input eq
        bool CanBypassInputEq(IEnumerable<object> targets);
        void BypassInputEq(IEnumerable<object> targets, bool bypass);
        #endregion

        #region Load/store presets

        #region Live presets manager
        bool CanManageLivePresets(IEnumerable<object> targets, Predicate<RemoteableEntity> predicate = null);
        #endregion

        #region Load preset
        bool CanLoadPreset(IEnumerable<object> targets);
        /// <summary>
        /// Choose a presetNumber that the targets support.
        /// </summary>
        void LoadPreset(IEnumerable<object> targets, int presetNumber);
        #endregion

        #region Store preset
        bool CanStorePreset(IEnumerable<object> targets);
        bool CanStoreCurrentPreset(IEnumerable<object> targets);
        void StorePreset(IEnumerable<object> targets, int presetNumber);
        #endregion

        #endregion

        #endregion

        #region Options methods

        /// <summary>
        /// Shows the options items group as specified
        /// </summary>
        void ShowOptionsItemGroup(Guid guid);

        void ShowGarsalinLoginWindow();
        /// <summary>
        /// Shows the [Options] tab of the shell
        /// </summary>
        void ShowOptions();

        /// <summary>
        /// Shows the project properties
        /// </summary>
        void ShowProjectProperties();

        /// <summary>
        /// Shows the [View Hosts] pane
        /// </summary>
        void ShowViewsHosts();

        #endregion

        /// <summary>
        /// Lets the user save, discard or cancel before closing. A Cancel result should stop the
        /// close.
        /// </summary>
        MessageBoxResult AskForSaveBeforeClose();

        #endregion

        /// <summary>
        /// Pairs with ShowReplaceWith, taking the same targets.
        /// </summary>
        bool CanReplaceWith(IList<object> targets);

        void ShowReplaceWith(IList<object> targets);
    }
}
