/*
 * Builds the shell's docking panes, ribbon entries and menu items for the host's audio features
 * and active plugins, from WPF resources found by type or by key. Initialize handles every feature
 * first and then every active plugin. Each DataTemplate found is wrapped in a ContentControl, the
 * control is tied to a dockable pane, the pane is added to the shell, and a show/hide button for
 * it goes into the ribbon. Ribbon sections and groups are found by Guid and created only when
 * missing. Two static maps are shared: m_LegacyViews links view model instances to the WPF views
 * that TryGetLegacyView returns, and m_GuidRegister holds pane Guids per feature type.
 * LoadGuidRegister must run before Initialize for stored Guids to be reused, and SaveGuidRegister
 * must run after it to keep any new ones.
 */
namespace Armonia.Framework
{
    using global::Armonia.Common;
    using global::Armonia.Localization;
    using global::Armonia.UI;
    using global::Armonia.UI.Ribbon;
    using global::Armonia.UI.Shell;
    using global::Armonia.UI.ViewModels.Menu;
    using global::Armonia.UI.ViewModels.Ribbon;
    using global::Armonia.UI.ViewModels.Shell;
    using global::Caliburn.Micro;
    using global::DalroVio.Audio.Common;
    using global::DalroVio.Audio.Windows;
    using global::DalroVio.Collections;
    using global::DalroVio.MVVM;
    using global::DalroVio.MVVM.Enums;
    using global::DalroVio.MVVM.Windows.Extensions;
    using global::DalroVio.Network;
    using global::DalroVio.Plugins;
    using global::DalroVio.Audio.Entities.Features;
    using global::DalroVio.Windows;
    using global::DalroVio.Windows.Extensions;
    using global::DalroVio.Windows.Plugins;
    using global::DalroVio.Xml.Serialization;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using System.Xml;

    using AudioMixerPlugin = global::DalroVio.Windows.Plugins.WPFPlugin;
    using MenuItem = global::Armonia.UI.ViewModels.Menu.MenuItem;
    using Separator = global::Armonia.UI.ViewModels.Menu.Separator;

    /// <summary>
    /// All state is static, so every shell initialized in the process shares the same view map and
    /// Guid register.
    /// </summary>
    public static class LegacyPluginHelper
    {

        // Keys for WindowsPlugin properties
        private const string PLUGIN_MAIN_WINDOW_KEY = "DOCUMENT_WINDOW_KEY";
        // Old legacy API key for plugins tool view
        private const string PLUGIN_TOOL_WINDOW_KEY = "TOOL_WINDOW_KEY";

        /// <summary>
        /// Writes the whole Guid register to the file at path as indented XML, replacing the file.
        /// The empty catch swallows any exception, such as a bad path, an IO error or a
        /// serialization error, so the caller gets no sign of failure.
        /// </summary>
        public static void SaveGuidRegister(string path)
        {
            try
            {
                XmlWriterSettings writerSettings = new XmlWriterSettings();
                writerSettings.Indent = true;
                // The XML declaration names this encoding, which lets the XmlReader in
                // LoadGuidRegister read the file back.
                writerSettings.Encoding = System.Text.Encoding.Unicode;

                // Disposing the writer flushes the document before the file is closed.
                using (XmlWriter writer = XmlWriter.Create(path, writerSettings))
                {
                    // Uses the same dictionary type as LoadGuidRegister, so a saved file
                    // deserializes back into the register.
                    var serializer = XmlSerializerCache.Default.GetSerializer(typeof(XmlSerializableDictionary<string,Guid>)) ;
                    serializer.Serialize(writer, m_GuidRegister);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A missing file leaves the current register as it is. If reading or deserializing throws,
        /// the exception is swallowed and the register also stays unchanged, because the field is
        /// assigned only after Deserialize returns.
        /// </summary>
        public static void LoadGuidRegister(string path)
        {
          
            try
            {
                if (File.Exists(path) == true)
                {
                    using (XmlReader reader = XmlReader.Create(path))
                    {
                        var serializer = XmlSerializerCache.Default.GetSerializer(typeof(XmlSerializableDictionary<string, Guid>));
                        // Replaces the register outright, so any Guids generated earlier in this
                        // session are dropped unless the file also holds them.
                        m_GuidRegister = (XmlSerializableDictionary<string, Guid>)serializer.Deserialize(reader);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keyed by RuntimeHelpers.GetHashCode, the identity hash, which ignores any GetHashCode
        /// override. Two view models that compare equal therefore still get separate entries.
        /// </summary>
        private static readonly Dictionary<int, object> m_LegacyViews = new Dictionary<int, object>();
        /// <summary>
        /// Returns the view or resource that AssociateViewModelToView stored for this exact view
        /// model instance. A null viewModel returns false without a lookup.
        /// </summary>
        public static bool TryGetLegacyView(object viewModel, out object view)
        {
            if (viewModel != null && m_LegacyViews.TryGetValue(RuntimeHelpers.GetHashCode(viewModel), out view))
            {
                return true;
            }

            // The out parameter must be assigned on every path. The null-viewModel branch never
            // reaches TryGetValue, so it is set here.
            view = null;
            return false;
        }

        // List of guids for docking panes
        private static XmlSerializableDictionary<string, Guid> m_GuidRegister = new XmlSerializableDictionary<string, Guid>();

        /// <summary>
        /// Each call adds new panes, menu items and buttons; only ribbon sections and groups are
        /// reused. Features are processed before plugins, so feature panes and buttons come first
        /// in shell.Panes and in the show/hide group.
        /// </summary>
        public static void Initialize(IAudioPluginHost host, IShell shell)
        {
            foreach (Feature feature in host.AudioSystem.Features)
            {
                EnsureFeatureUI(shell, feature);
            }
            EnsurePluginsUI(shell);
        }



        /// <summary>
        /// Finds the View section by its Guid, or adds it with a localized name. Because of the
        /// 'as' cast, a section with that Guid but a different type counts as missing, and a new
        /// one is added.
        /// </summary>
        private static RibbonSection EnsureViewRibbonSection(IShell shell)
        {
            RibbonSection viewSection = shell.Ribbon.Sections.FirstOrDefault(x => x.Guid == UIGuids.Ribbon.Sections.View) as RibbonSection;
            if (viewSection == null)
            {
                shell.Ribbon.Sections.Add(viewSection = new RibbonSection(UIGuids.Ribbon.Sections.View));
                viewSection.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.WindowMainView);
            }
            return viewSection;
        }

        /// <summary>
        /// Same find-or-create pattern for the Plugins section, which receives plugin ribbon groups
        /// and the Plugins group.
        /// </summary>
        private static RibbonSection EnsurePluginsRibbonSection(IShell shell)
        {
            RibbonSection section = shell.Ribbon.Sections.FirstOrDefault(x => x.Guid == UIGuids.Ribbon.Sections.Plugins) as RibbonSection;
            if (section == null)
            {
                shell.Ribbon.Sections.Add(section = new RibbonSection(UIGuids.Ribbon.Sections.Plugins));
                section.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.WindowMainPlugins);
            }
            return section;
        }



        /// <summary>
        /// The group lives in the Plugins section, despite the local name viewSection. The section
        /// is created first if needed.
        /// </summary>
        private static RibbonGroup EnsurePluginsRibbonGroup(IShell shell)
        {
            RibbonSection viewSection = EnsurePluginsRibbonSection(shell);
            RibbonGroup group = viewSection.Groups.FirstOrDefault(x => x.Guid == UIGuids.Ribbon.Groups.Plugins) as RibbonGroup;
            if (group == null)
            {
                viewSection.Groups.Add(group = new RibbonGroup(UIGuids.Ribbon.Groups.Plugins));
                group.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.WindowMainPlugins);
            }
            return group;
        }

        /// <summary>
        /// Find-or-create for the group that holds every pane show/hide button, inside the View
        /// section.
        /// </summary>
        private static RibbonGroup EnsureShowHideRibbonGroup(IShell shell)
        {
            RibbonSection viewSection = EnsureViewRibbonSection(shell);
            RibbonGroup group = viewSection.Groups.FirstOrDefault(x => x.Guid == UIGuids.Ribbon.Groups.ShowHide) as RibbonGroup;
            if (group == null)
            {
                viewSection.Groups.Add(group = new RibbonGroup(UIGuids.Ribbon.Groups.ShowHide));
                group.SetLocalized(x => x.DisplayName, Helper.LocalizationSource, TextKeys.WindowMainShowHide);
            }
            return group;
        }

        /// <summary>
        /// Overwrites any view already stored for the same instance, so the last association wins.
        /// </summary>
        private static void AssociateViewModelToView(object viewModel, object view)
        {
            m_LegacyViews[RuntimeHelpers.GetHashCode(viewModel)] = view;
        }

        /// <summary>
        /// Looks up the resource keyed by (type, "IMAGE_16x16"). A missing resource, or one that is
        /// not a BitmapImage, gives null, and the pane then has no icon.
        /// </summary>
        private static Uri GetImageUri(Type type)
        {
            var key = new ComponentResourceKey(type, "IMAGE_16x16");
            object value = Application.Current.TryFindResource(key);
            BitmapImage image = value as BitmapImage;

            if (image != null)
            {
                return image.UriSource;
            }

            return null;
        }

        // Here we add the plugins UI if defined
        private static void EnsurePluginsUI(IShell shell)
        {
            // A separator goes in only once, before the first plugin menu entry. It is added only
            // if at least one plugin actually has a menu resource.
            bool first = true;

            // For all the current active plugins
            foreach (Plugin plugin in PluginManager.ActivePlugins)
            {
                // The 'as' cast gives null for plugins that are not WPF plugins, and the 'is' test
                // below then skips them.
                AudioMixerPlugin audioPlugin = plugin as AudioMixerPlugin;

                if (audioPlugin is AudioMixerPlugin)
                {
                    // Add a Menu Item in case if the plugins provides a Menu
                    if (audioPlugin.ProvidesMenu == true)
                    {
                        // Get a pointer to the provided menu
                        object resource = Application.Current.TryFindResource(audioPlugin.MenuEntryKey);
                        // A plugin that claims a menu but whose resource key resolves to nothing
                        // adds no menu item.
                        if (resource != null)
                        {
                            if (first == true)
                            {
                                shell.Ribbon.Menu.Items.Add(new Separator());
                                first = false;
                            }

                            // Create the MenuItem for the mai window in order to unfold the plugin window
                            MenuItem menuItem = new MenuItem();
                            // The menu item view model carries no content itself. Its visual is
                            // the plugin's resource, which is looked up through TryGetLegacyView.
                            AssociateViewModelToView(menuItem, resource);
                            shell.Ribbon.Menu.Items.Add(menuItem);
                        }
                    }

                    // Add the createad ToolBarItem either as a
                    // Ribbon Tab (SandTab)
                    // Ribbon Group (SandGroup)
                    // Ribbon Item (SandButton) 
                    // into the right position
                    // by assigning the correct parent
                    //
                    if (audioPlugin.ProvidesToolBar == true)
                    {
                        // Get a pointer to the provided ToolBar
                        object resource = Application.Current.TryFindResource(audioPlugin.ToolBarEntryKey);

                        if (resource != null)
                        {
                            // The resource type decides the placement. A ribbon tab becomes a new
                            // top-level section, a ribbon group goes into the Plugins section, and
                            // anything else becomes a single item in the Plugins group. All three
                            // use the plugin token's Guid.
                            if (resource is Divelements.SandRibbon.RibbonTab)
                            {
                                var tab = new RibbonSection(audioPlugin.Token.Guid);
                                AssociateViewModelToView(tab, resource);
                                shell.Ribbon.Sections.Add(tab);
                            }
                            else if (resource is Divelements.SandRibbon.RibbonGroup)
                            {
                                var group = new RibbonGroup(audioPlugin.Token.Guid);
                                AssociateViewModelToView(group, resource);
                                EnsurePluginsRibbonSection(shell).Groups.Add(group);
                            }
                            else
                            {
                                var item = new RibbonItem(audioPlugin.Token.Guid);
                                AssociateViewModelToView(item, resource);
                                EnsurePluginsRibbonGroup(shell).Items.Add(item);
                            }
                        }
                    }

                    // Add the Plugins Main Document Window
                    if (audioPlugin.ProvidesMainView == true)
                    {
                        object resource = Application.Current.TryFindResource(audioPlugin.MainViewKey);
                        if (resource != null)
                        {
                            // Only DataTemplate resources produce a main window; a resource of any
                            // other type is ignored.
                            var contentTemplate = resource as DataTemplate;
                            if (contentTemplate != null)
                            {
                                EnsurePluginMainWindow(shell, audioPlugin, contentTemplate);
                            }
                        }
                    }

                    // Add the Plugins Tool Window
                    if (audioPlugin.ProvidesToolView == true)
                    {
                        object resource = Application.Current.TryFindResource(audioPlugin.ToolViewKey);
                        if (resource != null)
                        {
                            // The 'as' cast plus the 'is' test below act as a null check, like the
                            // main view branch.
                            var contentTemplate = resource as DataTemplate;
                            if (contentTemplate is DataTemplate)
                            {
                                EnsurePluginToolWindow(shell, audioPlugin, contentTemplate);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resources are keyed by (feature type, "DOCUMENT_VIEW") and (feature type, "TOOL_VIEW").
        /// A feature can get no pane, one pane or both, depending on which DataTemplates exist.
        /// </summary>
        private static void EnsureFeatureUI(IShell shell, Feature feature)
        {
            // First of all add the optional DocWindow View

            // Build the Window View Resource Key
            var key = new ComponentResourceKey(feature.GetType(), "DOCUMENT_VIEW");

            // Retrieves the resource from the resource table.
            var value = Application.Current.TryFindResource(key);
            if (value != null)
            {
                var contentTemplate = value as DataTemplate;
                if (contentTemplate != null)
                {
                    EnsureFeatureDocumentWindow(shell, feature, contentTemplate);
                }
            }

            // Build the Tool Window View Resource Key
            key = new ComponentResourceKey(feature.GetType(), "TOOL_VIEW");

            // Retrieves the resource from the resource table.
            value = Application.Current.TryFindResource(key);
            if (value != null)
            {
                var contentTemplate = value as DataTemplate;
                if (contentTemplate != null)
                {
                    EnsureFeatureToolWindow(shell, feature, contentTemplate);
                }
            }
        }

        /// <summary>
        /// The register key is the feature type's full name. For example, a type Foo.Bar maps to
        /// "Foo.Bar", while its tool window uses "Foo.Bar_Tool". The two panes of one feature
        /// therefore keep separate Guids across sessions.
        /// </summary>
        private static void EnsureFeatureDocumentWindow(IShell shell, Feature feature, DataTemplate contentTemplate)
        {
            Guid guidFromRegister;
            string key = feature.GetType().ToString();
            if (m_GuidRegister.TryGetValue(key, out guidFromRegister) == false)
            {
                // The new Guid is stored in the register so that SaveGuidRegister can persist it
                // and the next session reuses it.
                m_GuidRegister[key] = guidFromRegister = Guid.NewGuid();
            }

            var item = new LegacyFeatureDockableShellPanel(feature, guidFromRegister, DockingRules.Dockable, DockSide.Document, true);
            item.ImageUri = GetImageUri(feature.GetType());

            // The document pane starts docked, whereas the tool pane starts floating.
            item.Mode = DockingMode.Docked;
            // The localization table is read from the feature's own assembly, with the table name
            // taken from the feature's factory. The same assembly, table and key go to
            // AddShowHideButton, so the pane and its button show the same text.
            item.SetLocalized(x => x.DisplayName, new DalroVio.Globalization.LocalizationSource(feature.GetType().Assembly.GetName().Name, Armonia.Common.Features.Localization.Helper.ExtractTableName(feature.Factory)), Armonia.Common.Features.Localization.Helper.ExtractKey(feature, Armonia.Common.Features.Localization.Suffixes.Name));

            // The view's content is the feature, so the DataTemplate renders that feature.
            var view = CreateView(feature, contentTemplate);

            AssociateViewModelToView(item, view);

            shell.Panes.Add(item);

            AddShowHideButton(shell, item, feature.GetType(),
                 feature.GetType().Assembly.GetName().Name,
                 Armonia.Common.Features.Localization.Helper.ExtractTableName(feature.Factory),
                 Armonia.Common.Features.Localization.Helper.ExtractKey(feature, Armonia.Common.Features.Localization.Suffixes.Name));
       }

        private static void EnsureFeatureToolWindow(IShell shell, Feature feature, DataTemplate contentTemplate)
        {

            // If the ToolWindow Guid is stored
            Guid guidFromRegister;
            // use it
            string key = feature.GetType().ToString() + "_Tool";
            if (m_GuidRegister.TryGetValue(key, out guidFromRegister) == false)
            {
                // otherwise create a new one and store it
                m_GuidRegister[key] = guidFromRegister = Guid.NewGuid();
            }

            // Create the tool window pane
            var item = new LegacyFeatureDockableShellPanel(feature, guidFromRegister, DockingRules.Dockable, DockSide.Document, true);
            item.ImageUri = GetImageUri(feature.GetType());

            // The tool window starts floating
            item.Mode = DockingMode.Foating;
            // The key gets an extra "_Tool" suffix, so the tool pane's title and button can differ
            // from the document pane's.
            item.SetLocalized(x => x.DisplayName, new DalroVio.Globalization.LocalizationSource(feature.GetType().Assembly.GetName().Name, Armonia.Common.Features.Localization.Helper.ExtractTableName(feature.Factory)), Armonia.Common.Features.Localization.Helper.ExtractKey(feature, Armonia.Common.Features.Localization.Suffixes.Name + "_Tool"));

            var view = CreateView(feature, contentTemplate);

            AssociateViewModelToView(item, view);

            shell.Panes.Add(item);

            AddShowHideButton(shell, item, feature.GetType(),
               feature.GetType().Assembly.GetName().Name,
               Armonia.Common.Features.Localization.Helper.ExtractTableName(feature.Factory),
               Armonia.Common.Features.Localization.Helper.ExtractKey(feature, Armonia.Common.Features.Localization.Suffixes.Name + "_Tool"));
        }


        /// <summary>
        /// Background is set with SetResourceReference, so the view follows the brush if the
        /// resource is replaced later, for example on a theme change.
        /// </summary>
        private static ContentControl CreateView(object content, DataTemplate contentTemplate)
        {
            var view = new ContentControl();
            view.SetResourceReference(Control.BackgroundProperty, BrushKeys.ControlBackground);
            view.SetBinding(ContentControl.ContentProperty, content);
            
            view.ContentTemplate = contentTemplate;

            return view;
        }

        /// <summary>
        /// The Guid comes from the plugin through GetGuidFromKey, not from m_GuidRegister, so
        /// SaveGuidRegister and LoadGuidRegister do not affect plugin panes.
        /// </summary>
        private static void EnsurePluginMainWindow(IShell shell, WPFPlugin plugin, DataTemplate contentTemplate)
        {
            // Add the Plugins Main Document Window
            Guid guid = plugin.GetGuidFromKey(PLUGIN_MAIN_WINDOW_KEY);

            var item = new LegacyFeatureDockableShellPanel(plugin, guid, DockingRules.Dockable, DockSide.Document, true);
            item.ImageUri = GetImageUri(plugin.GetType());
            item.Mode = DockingMode.Docked;

            item.SetLocalized(x => x.DisplayName, new DalroVio.Globalization.LocalizationSource(plugin.GetType().Assembly.GetName().Name, Armonia.Common.Plugins.Localization.Helper.ExtractTableName(plugin)), Armonia.Common.Plugins.Localization.TextKeys.Name);

            var view = CreateView(plugin, contentTemplate);

            AssociateViewModelToView(item, view);

            shell.Panes.Add(item);

            AddShowHideButton(shell, item, plugin.GetType()
                , plugin.GetType().Assembly.GetName().Name
                , Armonia.Common.Plugins.Localization.Helper.ExtractTableName(plugin)
                , Armonia.Common.Plugins.Localization.TextKeys.Name);
        }

        /// <summary>
        /// Uses the plugin's tool window key and starts floating. Its display name uses the same
        /// localization key as the main window, so both panes of one plugin show the same title.
        /// </summary>
        private static void EnsurePluginToolWindow(IShell shell, WPFPlugin plugin, DataTemplate contentTemplate)
        {
            
            // Add the Plugins Tool Window
            Guid guid = plugin.GetGuidFromKey(PLUGIN_TOOL_WINDOW_KEY);

            var item = new LegacyFeatureDockableShellPanel(plugin, guid, DockingRules.Dockable, DockSide.Document, true);
            item.ImageUri = GetImageUri(plugin.GetType());
            item.Mode = DockingMode.Foating;

            item.SetLocalized(x => x.DisplayName, new DalroVio.Globalization.LocalizationSource(plugin.GetType().Assembly.GetName().Name, Armonia.Common.Plugins.Localization.Helper.ExtractTableName(plugin)), Armonia.Common.Plugins.Localization.TextKeys.Name);

            var view = CreateView(plugin, contentTemplate);

            AssociateViewModelToView(item, view);

            shell.Panes.Add(item);

            AddShowHideButton(shell, item, plugin.GetType()
                , plugin.GetType().Assembly.GetName().Name
                , Armonia.Common.Plugins.Localization.Helper.ExtractTableName(plugin)
                , Armonia.Common.Plugins.Localization.TextKeys.Name);
        }

        /// <summary>
        /// Creates a large ribbon button that activates the given pane, and adds it to the
        /// show/hide group of the View section.
        /// </summary>
        private static void AddShowHideButton(IShell shell, DockableShellPane shellPane, Type type, string assemblyName, string tableName, string key)
        {
            var item = new ShellPaneActivationRibbonItem(shellPane) { ImageSizeHint = SizeHint.Large };

            // Tries the (type, "IMAGE_32x32") image first, then the generic window image. If
            // neither resolves to a BitmapImage, the button has no image.
            BitmapImage itemImage = Application.Current.TryFindResource(new ComponentResourceKey(type, "IMAGE_32x32")) as BitmapImage ?? Application.Current.TryFindResource(ImageKeys.Window) as BitmapImage;
            if (itemImage != null)
            {
                item.ImageUri = itemImage.UriSource;
            }
            item.SetLocalized(x => x.DisplayName, new DalroVio.Globalization.LocalizationSource(assemblyName, tableName), key);

            EnsureShowHideRibbonGroup(shell).Items.Add(item);
        }
    }
}
