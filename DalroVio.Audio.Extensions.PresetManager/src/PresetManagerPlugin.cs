/*
 * Plugs the preset manager into the host. It exposes the single feature factory and a shared
 * resource dictionary. On activation it registers import and export handlers for .plst preset list
 * files and adds a localized menu entry that opens the preset manager pane; deactivation removes
 * both registrations. The entry's enabled state depends on the shell's user-interaction lock, so
 * the plugin listens to property changes of the shell and the installation system manager and asks
 * the entry to re-evaluate. The factory's retry setting is stored in the plugin configuration and
 * falls back to true when no stored value can be read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using Armonia.Common.Plugins.Localization;
using Armonia.UI.Menu;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels.Menu;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Extensions.PresetManager.ViewModels;
using DalroVio.Audio.Windows;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.IO;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Plugins;
using DalroVio.Utilities;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Extensions.PresetManager
{
    /// <summary>
    /// Provides methods to manage the Preset manager.
    /// </summary>
    [PluginInformation(
        "1ddfc04d-9a60-490f-80c9-a41aa8413358",
        "Preset manager",
        typeof(FeaturePlugin),
        Description = "Plugin used to manage a large number of presets",
        Author = "Example Author",
        LoadPriority = 50,
        Version = "2.2.3.16",
        Signature = "1CF6C35378F0E2FA820C28763FB7BEB8179705EF2D5C6FAEC49AE80C4B4EAA415A4E4EBF8FDD6B1DAD1E0DA5C01E760EF51B74FEBA5D1626024DDF7904FCA825D4EABED7BD438405A7687D9E9A103248C41879A74E28A37282B49953E87AB1392E10DA7C352BBAF1775D4CCC3552BA1522C38AD8CC1F305BDCE98B2B1F251A16"
    )]
    public class PresetManagerPlugin : FeaturePlugin
    {
        #region Fields

        /// <summary>
        /// Shared by every plugin instance; filled once by the static constructor and handed out
        /// through Resources.
        /// </summary>
        private static readonly ResourceDictionary m_Resources;
        /// <summary>
        /// Cached pane returned by initPresetManager; OnShutdown clears it so a later call resolves
        /// it from IoC again.
        /// </summary>
        private PresetManagerFeature m_presetManager;
        /// <summary>
        /// Kept so the property-change handlers can make the menu entry re-evaluate; it stays null
        /// until OnActivate builds it, which is why those handlers use null-conditional calls.
        /// </summary>
        private ActionMenuItem m_presetManagerActionMenuItem;

        #endregion

        #region Constructors

        static PresetManagerPlugin()
        {
            m_Resources = new ResourceDictionary();
            m_Resources.TrySetSource("pack://application:,,,/DalroVio.Audio.Extensions.PresetManager;component/DataTemplates.xaml");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Callback for both .plst registrations, where the requested data type picks the result
        /// shape. For IEnumerable&lt;PresetEntry&gt; the imported list is returned as is. For
        /// status entities the same file is read and only entries that are not empty and carry a
        /// status are kept, projected to their statuses. Any other type sets data to null and
        /// returns false.
        /// </summary>
        static bool ImportPresetList(string path, Type dataType, out object data)
        {
            if (typeof(IEnumerable<PresetEntry>) == dataType)
            {
                var presetList = PresetsListFileHelper.Import(path);

                data = presetList;
                return true;
            }
            if (typeof(IEnumerable<Entities.Status.AudioSystemStatusEntity>) == dataType)
            {
                var presetList = PresetsListFileHelper.Import(path);

                // Example: entries [A with status, empty entry, B without status] give a
                // one-element array holding A's status.
                data = presetList.Where(entry => !entry.IsEmpty && entry.Status != null).Select(entry => entry.Status).ToArray();
                return true;
            }

            data = null;
            return false;
        }

        /// <summary>
        /// Counterpart of ImportPresetList: preset entries are written directly, while status
        /// entities are first wrapped into new preset entries; any other data is not written and
        /// false is returned.
        /// </summary>
        static bool ExportPresetList(string path, object data)
        {
            if (data is IEnumerable<PresetEntry>)
            {
                PresetsListFileHelper.Export((IEnumerable<PresetEntry>)data, path);
                return true;
            }
            if (data is IEnumerable<Entities.Status.AudioSystemStatusEntity>)
            {
                PresetsListFileHelper.Export(((IEnumerable<Entities.Status.AudioSystemStatusEntity>) data).Select((statusTree, index) =>
                {
                    var presetEntry = new PresetEntry();
                    // Unnamed statuses get a name built from their zero-based position, e.g. the
                    // third status with an empty name becomes "Preset 2".
                    presetEntry.Load(string.IsNullOrEmpty(statusTree.Name) ? "Preset " + index : statusTree.Name, statusTree);
                    return presetEntry;
                }), path);
                return true;
            }

            return false;
        }

        #endregion

        #region Properties.Overrides

        /// <summary>
        ///     Gets a <see cref="FeatureFactory" /> that allows the extension of an <see cref="IFeatureable" /> item.
        /// </summary>
        public override IEnumerable<FeatureFactory> FeatureFactories { get { yield return PresetManagerFeatureFactory.Instance; } }

        /// <summary>
        ///     Gets an enumeration of <see cref="ResourceDictionary" />.
        /// </summary>
        public override IEnumerable<ResourceDictionary> Resources
        {
            get { yield return m_Resources; }
        }

        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="PresetManagerPlugin" /> class.</summary>
        /// <param name="host">The host of this plugin.</param>
        protected PresetManagerPlugin(IAudioPluginHost host)
            : base(host)
        {
        }

        #endregion

        #region Methods.Overrides

        /// <summary>
        ///     Called after the plugin has been activated, but before it is loaded.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            // Both registrations share the .plst extension and the same callbacks and differ only
            // in the data type they announce, so one file format serves both preset entries and
            // bare status lists.
            FileTypeManager.Default.Register("Entity List", new FileTypeHandler(".plst", "Preset list file", ImportPresetList, ExportPresetList, new[] { typeof(IEnumerable<Entities.Status.AudioSystemStatusEntity>) }), true);
            FileTypeManager.Default.Register("Preset list", new FileTypeHandler(".plst", "Preset list file", ImportPresetList, ExportPresetList, new[] { typeof(IEnumerable<PresetEntry>) }), true);

            var shell = IoC.Get<IShell>();
            var installationSystemManager = InstallationSystemManager.Instance;
            // Both subscriptions are undone in OnDeactivate; the handlers only trigger
            // re-evaluation of the menu entry.
            installationSystemManager.PropertyChanged += installationSystemManagerOnPropertyChanged;
            shell.PropertyChanged += shellOnPropertyChanged;

            var assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            var iconFileName = "PresetManager.png";
            var localizationSource = new LocalizationSource(typeof(PresetManagerPlugin).Assembly.GetName().Name, Armonia.Common.Plugins.Localization.Helper.ExtractTableName(typeof(PresetManagerPlugin)));
            // The pane is the cached feature, so repeated activations reuse one instance until
            // OnShutdown clears it.
            var presetManagerPane = initPresetManager();
            presetManagerPane.SetLocalized(x => x.DisplayName, localizationSource, TextKeys.Name);
            var imageUri = new Uri(string.Format("pack://application:,,,/{0};component/Resources/{1}", assemblyName, iconFileName));
            presetManagerPane.ImageUri = imageUri;

            // OnClick and CanClick are local functions declared at the end of this method; they
            // capture shell and presetManagerPane, so the entry keeps using the pane resolved
            // here.
            m_presetManagerActionMenuItem = new ActionMenuItem(OnClick, CanClick, new Guid("96DCC1EF-CE2E-432F-8A11-D65C88C9890E"), Visibility.Visible)
                {
                    Priority = 21
                };
            m_presetManagerActionMenuItem.SetLocalized(x => x.DisplayName, localizationSource, TextKeys.Name);

            shell.MoreSubMenu.Items.Add(m_presetManagerActionMenuItem);

            void OnClick() => IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(null, presetManagerPane);
            // Because this reads LockUserInteraction, shellOnPropertyChanged must trigger
            // re-evaluation whenever that property changes.
            bool CanClick() => !shell.LockUserInteraction;
        }

        void shellOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IShell.LockUserInteraction)))
            {
                m_presetManagerActionMenuItem?.ReEvaluateCanExecute();
            }
        }

        void installationSystemManagerOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(InstallationSystemManager.IsDeployed):
                case nameof(InstallationSystemManager.IsDeploying):
                    // Re-evaluation is queued on a thread-pool thread, so the handler returns
                    // without waiting for it.
                    Task.Run(() => m_presetManagerActionMenuItem?.ReEvaluateCanExecute());
                    break;
            }
        }

        /// <summary>Initializes the <see cref="PresetManagerFeature"/>.</summary>
        private PresetManagerFeature initPresetManager()
        {
            // Only the first call after construction or after OnShutdown resolves the feature from
            // IoC.
            if (m_presetManager != null)
            {
                return m_presetManager;
            }

            m_presetManager = IoC.Get<PresetManagerFeature>();
            return m_presetManager;
        }

        /// <summary>
        ///     Called directly before the plugin is being unloaded.
        /// </summary>
        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            // Name and extension pairs match the ones registered in OnActivate.
            FileTypeManager.Default.Unregister("Entity List", ".plst");
            FileTypeManager.Default.Unregister("Preset list", ".plst");
            InstallationSystemManager.Instance.PropertyChanged -= installationSystemManagerOnPropertyChanged;
            IoC.Get<IShell>().PropertyChanged -= shellOnPropertyChanged;
        }

        /// <summary>
        ///     Creates the default configuration and allows to set default values.
        /// </summary>
        /// <param name="configuration">The configuration where default values should be set.</param>
        protected override void OnCreateDefaultConfiguration(PluginConfiguration configuration)
        {
            base.OnCreateDefaultConfiguration(configuration);
            // Default for a fresh configuration, matching the fallback in OnConfigurationLoaded.
            configuration.Fields[nameof(PresetManagerFeatureFactory.AutoRetryOnFailure)] = true;
        }

        /// <summary>
        ///     Called after the configuration has been loaded.
        /// </summary>
        protected override void OnConfigurationLoaded()
        {
            base.OnConfigurationLoaded();

            // A failed lookup makes the left operand true, so a missing or unconvertible field
            // yields true. With a stored false the expression is !true | false, i.e. false; with a
            // stored true it is true. The non-short-circuit | evaluates both sides, and the out
            // variable is always assigned by the call.
            PresetManagerFeatureFactory.Instance.AutoRetryOnFailure = !Configuration.Fields.TryGetValueAndConvert(nameof(PresetManagerFeatureFactory.AutoRetryOnFailure), out bool autoRetryOnFailure) | autoRetryOnFailure;
        }

        /// <summary>
        ///     Called directly before the configuration is saved.
        /// </summary>
        protected override void OnConfigurationSaving()
        {
            base.OnConfigurationSaving();
            // Writes the factory's current value under the same key that OnConfigurationLoaded
            // reads.
            Configuration.Fields[nameof(PresetManagerFeatureFactory.AutoRetryOnFailure)] = PresetManagerFeatureFactory.Instance.AutoRetryOnFailure;
        }

        /// <summary>
        ///     This event shuts this class instance down.
        /// </summary>
        protected override void OnShutdown()
        {
            base.OnShutdown();

            // Drops the cached pane so initPresetManager resolves it again.
            m_presetManager = null;
        }

        #endregion
    }
}
