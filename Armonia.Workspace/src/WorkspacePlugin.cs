/*
 * Hosts the audio suite's workspace as a plugin. On activation it puts the workspace view model
 * into the shell as the selected pane, exports it into the MEF container under several contracts,
 * adds two status-bar items and an appearance options group, and then copies saved settings onto
 * it. Settings live in the plugin's Configuration.Fields dictionary under the string keys below.
 * restorePluginConfiguration reads them once the pane exists, and storePluginConfiguration writes
 * them back when configuration is saved. Status get, set and prepare calls are forwarded to the
 * view model from WorkspaceHelper, and deactivation removes the pane and the status-bar items
 * again.
 */
using System.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows.Media;
using Armonia.UI.Options;
using Armonia.UI.ViewModels.Options;
using Armonia.UI.StatusBar;
using Armonia.UI.Shell;
using Armonia.UI.Workspace;
using Armonia.UI.ViewModels;
using Armonia.Workspace.Enums;
using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.Options;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Entities.Interfaces;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Controls.Interfaces;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Plugins;
using Armonia.Common.Plugins;
using System;
using System.ComponentModel.Composition;

using System.Linq.Expressions;
using System.Reflection;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Globalization.Extensions;
using DalroVio.Windows.Extensions;
using System.ComponentModel.Composition.Primitives;
using Armonia.Common.Localization;
using Armonia.Common;

using WorkspaceViewModel = Armonia.Workspace.ViewModels.Workspace;
using IProvideProjectMode = DalroVio.Audio.Entities.Interfaces.IProvideProjectMode;

namespace Armonia.Workspace
{
	/// <summary>
	/// Registers the class as a plugin whose identifier is PLUGIN_GUID, so that constant and this
	/// attribute must stay in step.
	/// </summary>
	[PluginInformation(WorkspacePlugin.PLUGIN_GUID, "Workspace", typeof(AudioSuitePlugin), LoadPriority = 69, 
        Author = "Jane Doe",
            Signature = "<PLUGIN_SIGNATURE>", 
            Version = "2.2.3.16")]
	public class WorkspacePlugin : AudioSuitePlugin, IStatusAware, ICanLoadTemplate, IManageRooms
	{
		#region Public members

		/// <summary>
		/// Identifies the plugin in the attribute above and forms the suffix of WORKSPACE_ACL_ROOT.
		/// </summary>
		internal const string PLUGIN_GUID = "8640ea91-4c41-4348-9dfd-6b676da8d4bb";		
		/// <summary>
		/// Keys under which workspace settings are kept in Configuration.Fields. Renaming one
		/// orphans values already saved under the old name, and restore then falls back to the
		/// default.
		/// </summary>
		const string BACKGROUND_IMAGE_PATH_KEY = "BackgroundImagePath";
		const string BACKGROUND_IMAGE_OPACITY_KEY = "BackgroundImageOpacity";
		const string BACKGROUND_IMAGE_VISIBLE_KEY = "BackgroundImageVisible";
        const string BACKGROUND_IMAGE_STRETCH_KEY = "BackgroundImageStretch";
        const string BACKGROUND_COLOR_KEY = "BackgroundColor";
		const string LAST_VIEW_MODE_KEY = "LastViewMode";
		public const string BACKGROUND_IMAGE_PATH_DEFAULT = "";
		public const double BACKGROUND_IMAGE_OPACITY_DEFAULT = 1.0;
		public const bool BACKGROUND_IMAGE_VISIBLE_DEFAULT = false;
		const string AUTOMATIC_VIEWMODE_ENABLED_KEY = "IsAutomaticViewModeEnabled";
		public const bool AUTOMATIC_VIEWMODE_ENABLED_DEFAULT = true;
		/// <summary>
		/// Key for the project mode, whose value is written as the enum's uint value rather than as
		/// the enum itself.
		/// </summary>
		const string IS_INSTALL_MODE_KEY = "IsIsntallationMode";
        public const Stretch BACKGROUND_IMAGE_STRETCH_DEFAULT = Stretch.Uniform;
        public const string BACKGROUND_COLOR_DEFAULT = "#FF777777";
		/// <summary>
		/// Set once in the static constructor and used to build pack URIs and the localization
		/// source for this assembly.
		/// </summary>
		private static readonly string m_assemblyName;
        /// <summary>
        /// Evaluates at compile time to "ARMONIA.PLUGINS." followed by the GUID text.
        /// </summary>
        public const string WORKSPACE_ACL_ROOT = "ARMONIA.PLUGINS." + PLUGIN_GUID;

		#endregion//Public members

		#region Resource Dictionary

		/// <summary>
		/// Filled once by the static constructor and returned by Resources, so every plugin
		/// instance shares the same two dictionaries.
		/// </summary>
		private static readonly ResourceDictionary[] m_resources;

		public override IEnumerable<ResourceDictionary> Resources {
			get {
				return m_resources;

			}
		}

        static WorkspacePlugin()
        {
            m_assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

            ResourceDictionary images = new ResourceDictionary();
            images.TrySetSource(string.Format("pack://application:,,,/{0};component/Resources/{1}", m_assemblyName, "Images.xaml"));
            ResourceDictionary workspaceResources = new ResourceDictionary();
            workspaceResources.TrySetSource(string.Format("pack://application:,,,/{0};component/Views/{1}", m_assemblyName, "Resources.xaml"));
            m_resources = new ResourceDictionary[] { images, workspaceResources };
        }
        #endregion //Resource Dictionary
		/// <summary>
		/// Passes the host to the base class; all setup happens in OnActivate, not here.
		/// </summary>
		protected WorkspacePlugin(IAudioPluginHost host)
			: base(host)
		{
		}

		/// <summary>
		/// Adds an Appearance group with priority 10 holding one background-image item to the
		/// options pane. It is called on each activation and builds new objects every time.
		/// </summary>
		private static void addAppearanceTabOptionTab(IOptionsPane optionsPane)
		{
			var appearanceTabOptionTabs = new OptionItemGroup(UIGuids.Options.Groups.Appearance);
            appearanceTabOptionTabs.SetLocalized(x => x.DisplayName, TextKeysWorkspace.WindowOptionsAppearanceTabTitle);
			appearanceTabOptionTabs.Priority = 10;

			var backgroundImageOptionItem = new BackgroundImageOptionItem();
            backgroundImageOptionItem.SetLocalized(x => x.DisplayName, TextKeysWorkspace.WindowOptionsBackgroundImage);
			appearanceTabOptionTabs.Items.Add(backgroundImageOptionItem);

			optionsPane.Groups.Add(appearanceTabOptionTabs);
		}

        #region Overridables

        /// <summary>
        /// Puts the workspace view model into the shell, selects it, and exports it to the
        /// container so other composed parts can import it. It returns the view model so the caller
        /// can restore settings onto the same instance.
        /// </summary>
        static WorkspaceViewModel addWorkspacePane(IShell shell)
        {
            // Icon for the pane tab, loaded from this assembly's Resources folder.
            var imageUri = new Uri(String.Format("pack://application:,,,/{0};component/Resources/{1}", m_assemblyName, "Workspace.png"));
            var workspace = WorkspaceHelper.WorkspaceViewModel;
            // The display name comes from this plugin's localization table, found through the
            // plugin type, under the shared Name key.
            workspace.SetLocalized(x => x.DisplayName, new LocalizationSource(m_assemblyName, Armonia.Common.Plugins.Localization.Helper.ExtractTableName(typeof(WorkspacePlugin))), Armonia.Common.Plugins.Localization.TextKeys.Name);
            workspace.ImageUri = imageUri;
            shell.Panes.Add(workspace);
            shell.SelectedPane = workspace;
            var container = IoC.Get<CompositionContainer>();
            // register the current workspace as the provider of workspace information
            CompositionBatch batch = new CompositionBatch();
            // AddExportedValue infers its contract from the static type, so each cast here
            // registers the same object under a different interface contract.
            batch.AddExportedValue(workspace as IWorkspace);
            // the drag-drop advisors ask IoC for the workspace view model itself
            batch.AddExportedValue(workspace);
            batch.AddExportedValue(workspace as IProvideRoomsManagers);
            batch.AddExportedValue(workspace as IManageRemoteLogo);
            batch.AddExportedValue(workspace as ISelectionHolderProvider);
            container.Compose(batch);

            // The entity details pane is added after the workspace, so it follows the workspace in
            // shell.Panes.
            shell.Panes.Add(workspace.WorkspaceEntityDetailsManger.GetShellPane());
            return workspace;
        }
        /// <summary>
        /// Copies saved values onto the workspace, falling back to the public defaults when a key
        /// is absent. The direct casts require each stored value to have exactly the cast type; an
        /// int stored for opacity, for example, would throw InvalidCastException when unboxed to
        /// double.
        /// </summary>
        void restorePluginConfiguration(WorkspaceViewModel workspace)
        {
            object fieldValue;
            if (Configuration.Fields.TryGetValue(BACKGROUND_IMAGE_PATH_KEY, out fieldValue))
                workspace.BackgroundImagePath = (string)fieldValue;
            else
                workspace.BackgroundImagePath = BACKGROUND_IMAGE_PATH_DEFAULT;

            if (Configuration.Fields.TryGetValue(BACKGROUND_IMAGE_OPACITY_KEY, out fieldValue))
                workspace.BackgroundImageOpacity = (double)fieldValue;
            else
                workspace.BackgroundImageOpacity = BACKGROUND_IMAGE_OPACITY_DEFAULT;

            if (Configuration.Fields.TryGetValue(BACKGROUND_IMAGE_VISIBLE_KEY, out fieldValue))
                workspace.BackgroundImageVisible = (bool)fieldValue;
            else
                workspace.BackgroundImageVisible = BACKGROUND_IMAGE_VISIBLE_DEFAULT;

            // Unlike the other fields, the mode is read through a converting lookup, because
            // storePluginConfiguration saves it as a uint. With no entry, the project starts in
            // Design mode.
            ProjectMode projectIsInstallMode = default;
            if (Configuration.Fields.TryGetValueAndConvert(IS_INSTALL_MODE_KEY, ref projectIsInstallMode))
            {
                IoC.Get<IProvideProjectMode>().ProjectMode = projectIsInstallMode;
            }
            else
            {
                IoC.Get<IProvideProjectMode>().ProjectMode = ProjectMode.Design;
            }

            // There is no else branch, so without a saved entry the workspace keeps whatever view
            // mode it already had.
            if (Configuration.Fields.TryGetValue(LAST_VIEW_MODE_KEY, out fieldValue))//this will restore last view mode
            {
                workspace.ViewMode = (WorkspaceViewMode)fieldValue;
            }

            if (Configuration.Fields.TryGetValue(AUTOMATIC_VIEWMODE_ENABLED_KEY, out fieldValue))
            {
                workspace.IsAutomaticViewModeEnabled = (bool)fieldValue;
            }
            else
            {
                workspace.IsAutomaticViewModeEnabled = AUTOMATIC_VIEWMODE_ENABLED_DEFAULT;
            }

            if (Configuration.Fields.TryGetValue(BACKGROUND_IMAGE_STRETCH_KEY, out fieldValue))
            {
                workspace.BackgroundImageStretch = (Stretch)fieldValue;
            }
            else
            {
                workspace.BackgroundImageStretch = BACKGROUND_IMAGE_STRETCH_DEFAULT;
            }

            // BackgroundColor restore
            if (Configuration.Fields.TryGetValue(BACKGROUND_COLOR_KEY, out fieldValue))
            {
                // The colour is saved as text and parsed back here; for the default "#FF777777"
                // the alpha byte FF makes it fully opaque.
                workspace.BackgroundColor = (Color)ColorConverter.ConvertFromString((string)fieldValue);
            }
            else
            {
                workspace.BackgroundColor = (Color)ColorConverter.ConvertFromString(BACKGROUND_COLOR_DEFAULT);
            }
        }

        /// <summary>
        /// Writes the current workspace state back under the same keys that restore reads. The
        /// colour goes through Color.ToString, which yields #AARRGGBB text that ColorConverter
        /// accepts.
        /// </summary>
        void storePluginConfiguration(WorkspaceViewModel workspace)
        {
            Configuration.Fields[BACKGROUND_IMAGE_PATH_KEY] = workspace.BackgroundImagePath;
            Configuration.Fields[BACKGROUND_IMAGE_OPACITY_KEY] = workspace.BackgroundImageOpacity;
            Configuration.Fields[BACKGROUND_IMAGE_VISIBLE_KEY] = workspace.BackgroundImageVisible;
            Configuration.Fields[BACKGROUND_IMAGE_STRETCH_KEY] = workspace.BackgroundImageStretch;
            Configuration.Fields[BACKGROUND_COLOR_KEY] = workspace.BackgroundColor.ToString();

            // The enum is cast to uint before storing, which is why restore converts it rather
            // than casting it.
            var projectIsInstallMode = (uint)IoC.Get<IProvideProjectMode>().ProjectMode;
            Configuration.Fields[IS_INSTALL_MODE_KEY] = projectIsInstallMode;

            Configuration.Fields[LAST_VIEW_MODE_KEY] = workspace.ViewMode;
            Configuration.Fields[AUTOMATIC_VIEWMODE_ENABLED_KEY] = workspace.IsAutomaticViewModeEnabled;
        }

        /// <summary>
        /// Order matters: the pane is created and exported before restorePluginConfiguration runs,
        /// because restore sets properties on the returned instance. base.OnActivate runs first.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            var shell = IoC.Get<IShell>();
            var workspace = addWorkspacePane(shell);
            var statusBar = IoC.Get<IStatusBar>();
            // Only the first status-bar group receives the items; with no groups, the items are
            // simply not added.
            var statusBarItemGroup = statusBar.Groups.FirstOrDefault();
            if (statusBarItemGroup != null)
            {
                statusBarItemGroup.Items.Add(IoC.Get<WorkspaceMuteAll>());
                statusBarItemGroup.Items.Add(IoC.Get<WorkspaceDeleteSelectedItems>());
            }
            restorePluginConfiguration(workspace);
            addAppearanceTabOptionTab(IoC.Get<IOptionsPane>());
        }
        /// <summary>
        /// Uses the same WorkspaceHelper accessor that addWorkspacePane used, rather than searching
        /// the shell panes.
        /// </summary>
        protected override void OnConfigurationSaving()
        {
            base.OnConfigurationSaving();
            var workspace = WorkspaceHelper.WorkspaceViewModel;
            storePluginConfiguration(workspace);
        }
        /// <summary>
        /// Seeds a fresh configuration with DualView as the initial view mode. The automatic view
        /// mode and install mode keys are not written here, so restore falls back to true and
        /// Design for them.
        /// </summary>
        protected override void OnCreateDefaultConfiguration(PluginConfiguration configuration)
        {
            base.OnCreateDefaultConfiguration(configuration);
            configuration.Fields[BACKGROUND_IMAGE_PATH_KEY] = BACKGROUND_IMAGE_PATH_DEFAULT;
            configuration.Fields[BACKGROUND_IMAGE_OPACITY_KEY] = BACKGROUND_IMAGE_OPACITY_DEFAULT;
            configuration.Fields[BACKGROUND_IMAGE_VISIBLE_KEY] = BACKGROUND_IMAGE_VISIBLE_DEFAULT;
            configuration.Fields[BACKGROUND_COLOR_KEY] = BACKGROUND_COLOR_DEFAULT;
            configuration.Fields[BACKGROUND_IMAGE_STRETCH_KEY] = BACKGROUND_IMAGE_STRETCH_DEFAULT;
            configuration.Fields[LAST_VIEW_MODE_KEY] = WorkspaceViewMode.DualView;
        }




        /// <summary>
        /// Reverses OnActivate: it finds the workspace among the shell panes by type, deactivates
        /// it with close set to true, removes it, and then removes the two status-bar items from
        /// the first group.
        /// </summary>
        protected override void OnDeactivate()
        {
            var shell = IoC.Get<IShell>();
            var workspace = shell.Panes.OfType<WorkspaceViewModel>().FirstOrDefault();
            shell.DeactivateItem(workspace, true);
            shell.Panes.Remove(workspace);
            var statusBar = IoC.Get<IStatusBar>();
            var statusBarItemGroup = statusBar.Groups.FirstOrDefault();
            if (statusBarItemGroup != null)
            {
                statusBarItemGroup.Items.Remove(IoC.Get<WorkspaceMuteAll>());
                statusBarItemGroup.Items.Remove(IoC.Get<WorkspaceDeleteSelectedItems>());
            }
        }

        #endregion//Overridables

        #region IStatusAware Members

        /// <summary>
        /// The three status members only forward to the workspace view model, so any status logic
        /// lives there.
        /// </summary>
        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.Normal)
        {
            var workspace = WorkspaceHelper.WorkspaceViewModel;
            return workspace.GetStatus(operation);
        }

        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Normal)
        {
            var workspace = WorkspaceHelper.WorkspaceViewModel;
            workspace.SetStatus(status, operation);
        }

        /// <summary>
        /// newGuidsMap and resetActualSystem are passed through unchanged.
        /// </summary>
        public void PrepareStatus(IReadOnlyDictionary<string, string> newGuidsMap, BaseStatus status, bool resetActualSystem = true)
        {
            var workspace = WorkspaceHelper.WorkspaceViewModel;
            workspace.PrepareStatus(newGuidsMap, status, resetActualSystem);
        }

        #endregion
    }
}
