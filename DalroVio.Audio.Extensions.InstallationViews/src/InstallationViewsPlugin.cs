/*
 * Connects the installation views editor to the host application and to the installation system.
 * When the project enters Project mode, the plugin adds the views pane and installs or refreshes a
 * bundled web client package. It then copies that package into a temp folder and starts or stops a
 * web worker according to the system mode; leaving Project mode reverses these steps. For
 * deployment it turns the web, app and wall mount views into JSON models and stamps each with an
 * SHA-1 hash. It then either writes the models to a folder or compares them with what a server
 * device reports. The shared state is the views view model taken from the IoC container, the
 * lazily created web worker and the manifest of the embedded web client.
 */
using DalroVio.Audio.Windows;
using Armonia.Common;
using Armonia.Common.Plugins.Localization;
using Armonia.UI.Shell;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using DalroVio.Audio.Common.InstallSys.Commands;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Windows.PhysicalEntities;
using DalroVio.Audio.Entities.InstallSys.Enums;
using DalroVio.Audio.Entities.InstallSys.Interfaces;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews.Localization;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.AppViews;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WMViews;
using DalroVio.Audio.Extensions.InstallationViews.Server;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;
using DalroVio.Controls.Layout;
using DalroVio.Diagnostics.Logging;
using DalroVio.Encryption;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Interfaces;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.PackageManager.Helpers;
using DalroVio.PackageManager.Package;
using DalroVio.Plugins;
using DalroVio.WebSDK.WebApi;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using Helper = Armonia.Common.Plugins.Localization.Helper;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using TextKeys = Armonia.Common.Plugins.Localization.TextKeys;

namespace DalroVio.Audio.Extensions.InstallationViews
{
    /// <summary>
    /// Plugin whose pane and web worker exist only while the project is in Project mode; it also
    /// acts as the installation-system plugin with id "Views" and saves its settings through the
    /// status registry.
    /// </summary>
    [PluginInformation("089A09E8-F294-44AC-8DD7-96D06228BBCB", "Installation Views", typeof(AudioSuitePlugin), Author = "Alex Morgan", Signature = "5334D55231932D7C3D8A0307C99CE86B1403CFD3D864B155716E011EDDADBD96405816F07C02500128304E222D809E5A551B078B6C015D1A79F55836757ECFEF0C495E7883028595728F66A17F3BFD0A98CE021F113AA2449C577087A706BA91635828F4C016E04F6A2EC60E9E2FD17C5C54836672F91798D7DBC92ED49AA505", Version = "2.2.3.16")]
    public class InstallationViewsPlugin : AudioSuitePlugin, IInstSysPlugin, IStatusAware
    {
        /// <summary>
        /// Folder and file names that ExportToFolder writes and ImportFromFolder reads back:
        /// &lt;root&gt;/Web/WebViews.json with images in &lt;root&gt;/Web/img,
        /// &lt;root&gt;/App/AppViews.json and &lt;root&gt;/WallMount/WallMountViews.json.
        /// </summary>
        public const string WEB_VIEWS_PATH = "Web";
        public const string WEB_VIEWS_IMAGES_PATH = "img";
        public const string WEB_VIEWS_JSON_NAME = "WebViews.json";
        public const string APP_VIEWS_PATH = "App";
        public const string APP_VIEWS_JSON_NAME = "AppViews.json";
        public const string WM_VIEWS_PATH = "WallMount";
        public const string WM_VIEWS_JSON_NAME = "WallMountViews.json";

        public const uint WEBWORKER_PORT_NUMBER = 40403;
        /// <summary>
        /// Timeout handed to StopWebServer on every normal stop; only the restart in
        /// tryInstallWebClient passes -1 instead.
        /// </summary>
        private const int WEB_SERVER_STOP_TIMEOUT = 10000;

        /// <summary>
        /// One serializer shared by export and import, so the files written are indented and carry
        /// no type-name metadata, and reading does not expect any.
        /// </summary>
        private static readonly JsonSerializer m_jsonSerializer;

        /// <summary>
        /// Created on the first activation and kept across later deactivations, which only stop the
        /// server; it stays null on Windows older than 6.0, where every method that touches it
        /// skips the work.
        /// </summary>
        private WebWorker<Startup> m_webWorker;
        /// <summary>
        /// Manifest read from the embedded web client package by tryInstallWebClient; until that
        /// has run it is null and checkForWebClientUpdates returns at once.
        /// </summary>
        private PackageManifest m_embeddedManifest;

        public string InstSysId => "Views";

        static InstallationViewsPlugin()
        {
            m_jsonSerializer = new JsonSerializer
            {
                Formatting = Formatting.Indented,
                TypeNameHandling = TypeNameHandling.None
            };
        }

        /// <summary>
        /// Only derived or reflective construction is possible because the constructor is
        /// protected; the host is passed straight to the base plugin.
        /// </summary>
        protected InstallationViewsPlugin(IAudioPluginHost host) : base(host)
        {
        }

        /// <summary>
        /// On an audio system reset, purges every saved layout whose key starts with an underscore
        /// followed by this plugin's GUID (the same GUID as in the class attribute), then resets
        /// the views view model.
        /// </summary>
        private void AudioSystemOnResetted(object sender, AudioSystemResettedEventArgs e)
        {
            LayoutManager.Purge("_089A09E8-F294-44AC-8DD7-96D06228BBCB", LayoutManager.RemoveMode.StartsWith);
            IoC.Get<ViewModels.InstallationViews>().Reset();
        }

        /// <summary>
        /// Runs once the package manager becomes ready, retries the web client install and then
        /// unsubscribes, so the handler fires only for the first Ready event.
        /// </summary>
        private void manager_Ready(object sender, EventArgs e)
        {
            tryInstallWebClient();

            ((DalroVio.PackageManager.PackageManager)sender).Ready -= manager_Ready;
        }

        private void InstallationViewsPlugin_SystemModeChanged(object sender, EventArgsWrapper<SystemMode> e)
        {
            updateWebServerRunnningStatus();
        }

        /// <summary>
        /// Runs after a login. It unsubscribes right away so it fires once per registration, and
        /// starts the update check only if a user is actually logged in.
        /// </summary>
        private void loginManager_LoginSucceded(object sender, DalroVio.WebSDK.OAuth.Responses.UserInfo e)
        {
            var audioMansoryLoginManager = IoC.Get<DalroVio.WebSDK.OAuth.Interfaces.ILoginManager>();
            audioMansoryLoginManager.LoginSucceeded -= loginManager_LoginSucceded;
            if(audioMansoryLoginManager.LoggedUserInfo == null) return;

            // The update check runs on the thread pool and is not awaited, so the login event
            // returns at once.
            Task.Factory.StartNew(async () =>
            {
                await checkForWebClientUpdates();
            });
        }

        /// <summary>
        /// Only ProjectMode.Project shows the views and runs the web server; every other mode tears
        /// them down.
        /// </summary>
        private void ProjModeProv_ProjectModeChanged(object sender, EventArgsWrapper<ProjectMode> e)
        {
            if (e.Value == ProjectMode.Project)
            {
                activateInstallationView();
            }
            else
            {
                deactivateInstallationView();
            }
        }

        /// <summary>
        /// Subscribes to system mode changes first so that later mode switches start or stop the
        /// server. The worker is created, the web client installed and the server state updated
        /// only when the OS is not Windows or is Windows 6.0 or newer; the pane is added in every
        /// case.
        /// </summary>
        private void activateInstallationView()
        {
            IoC.Get<IProvideSystemMode>().SystemModeChanged += InstallationViewsPlugin_SystemModeChanged;
            if (!OperatingSystem.IsWindows() || Environment.OSVersion.Version.CompareTo(new Version(6, 0)) >= 0)
            {
                // The worker is built once; reactivation reuses the instance left by
                // deactivateInstallationView.
                if (m_webWorker == null)
                {
                    m_webWorker = new WebWorker<Startup>("http://+", WEBWORKER_PORT_NUMBER.ToString());
                }

                tryInstallWebClient();

                updateWebServerRunnningStatus();
            }

            addPane();
        }

        /// <summary>
        /// Updates the pane's localized display name on every call but adds the pane only when the
        /// shell lacks it, so repeated activations never duplicate it.
        /// </summary>
        private void addPane()
        {
            var shell = IoC.Get<IShell>();
            var pane = IoC.Get<ViewModels.InstallationViews>();
            pane.SetLocalized(x => x.DisplayName, new LocalizationSource(typeof(InstallationViewsPlugin).Assembly.GetName().Name, Helper.ExtractTableName(typeof(InstallationViewsPlugin))), TextKeys.Name);

            if (!shell.Panes.Contains(pane))
            {
                shell.Panes.Add(pane);
            }
        }

        /// <summary>
        /// Looks for a newer web client on the package service and installs it. Without the
        /// embedded manifest it does nothing. Without a logged-in user it defers itself to the next
        /// successful login.
        /// </summary>
        private async Task checkForWebClientUpdates()
        {
            var myManifest = m_embeddedManifest;

            if (myManifest == null)
                return;

            var audioMansoryLoginManager = IoC.Get<DalroVio.WebSDK.OAuth.Interfaces.ILoginManager>();
            if(audioMansoryLoginManager.LoggedUserInfo == null)
            {
                // The handler is removed before it is added so that repeated calls leave exactly
                // one subscription.
                audioMansoryLoginManager.LoginSucceeded -= loginManager_LoginSucceded;
                audioMansoryLoginManager.LoginSucceeded += loginManager_LoginSucceded;
                return;
            }

            var versions = await DalroVio.WebSDK.PackageManager.PackagesClient.Istance.FindVersionsByPackage(myManifest.Id, myManifest.Version, DalroVio.Versioning.VersionHandler.GlobalVersion);
            if (versions == null || versions.Count == 0)
                return;

            // Sorts ascending by version so that Last() gives the highest. Example: server
            // versions 1.1 and 1.3 become [1.1, 1.3], and 1.3 is chosen.
            versions.Sort(Comparer<DalroVio.WebSDK.PackageManager.Models.PackageVersion>.Create((x, y) => x.Version.CompareTo(y.Version)));
            var newerVersion = versions.Last();

            var installedPackage = DalroVio.PackageManager.PackageManager.Instance.FindPackage(myManifest.Id, true);

            // Example: with 1.3 installed and 1.3 the newest on the server, nothing is downloaded;
            // with 1.2 installed, version 1.3 is downloaded and installed.
            if (installedPackage != null && installedPackage.Version >= newerVersion.Version)
                return;

            // An empty or blank temp path means the download produced nothing to install, so the
            // method stops there.
            var tempPath = await DalroVio.WebSDK.PackageManager.PackagesClient.Istance.DownloadVersion(newerVersion.PackageVersionId);
            if(string.IsNullOrWhiteSpace(tempPath))
                return;

            // Blocks on the install task; only a false result is logged, and the method returns in
            // silence on success.
            var updateResult = DalroVio.PackageManager.PackageManager.Instance.InstallPackage(tempPath).Result;
            if (updateResult)
                return;

            DalroVio.Diagnostics.Logging.LogManager.WriteError("Can't update Installation view web client");
        }

        /// <summary>
        /// Mirrors activateInstallationView. The mode subscription is removed so that later mode
        /// changes cannot restart the server, the server is stopped and the pane removed, while the
        /// worker object is kept.
        /// </summary>
        private void deactivateInstallationView()
        {
            IoC.Get<IProvideSystemMode>().SystemModeChanged -= InstallationViewsPlugin_SystemModeChanged;

            m_webWorker?.StopWebServer(WEB_SERVER_STOP_TIMEOUT);

            removePane();
        }

        /// <summary>
        /// If the views pane is the selected one, the workspace is shown before the pane is
        /// removed, so the shell is not left with a removed pane selected.
        /// </summary>
        private void removePane()
        {
            var shell = IoC.Get<IShell>();
            var pane = IoC.Get<ViewModels.InstallationViews>();

            if (shell.SelectedPane == pane)
            {
                IoC.Get<IWorkspace>().Show();
            }

            shell.Panes.Remove(pane);
        }

        /// <summary>
        /// Extracts an embedded resource of this assembly to a temp location and returns the path
        /// reported by the extractor, or an empty string when extraction fails.
        /// </summary>
        public static string CopyAssemblyFileToTemp(string resourceName, string fileExtension)
        {
            if (!Assembly.GetExecutingAssembly().ExtractEmbeddedResource(resourceName, out string tempFolder, fileExtension))
                return string.Empty;

            return tempFolder;
        }

        /// <summary>
        /// Installs the web client bundled in this assembly when no copy is installed or the
        /// installed one is older. It then refreshes the temp copy from the app-data folder, starts
        /// an update check and restarts the worker if it is running. If the package manager is not
        /// ready yet, the whole step is deferred to its Ready event.
        /// </summary>
        private void tryInstallWebClient()
        {
            var packageManager = DalroVio.PackageManager.PackageManager.Instance;
            if (!packageManager.IsReady)
            {
                // Remove-then-add keeps a single Ready subscription even if this method is called
                // several times before the manager is ready.
                packageManager.Ready -= manager_Ready;
                packageManager.Ready += manager_Ready;
                return;
            }

            var webClientPath = CopyAssemblyFileToTemp("DalroVio.Audio.Extensions.InstallationViews.Server.WebClient.apkg", ".apkg");
            // The extracted manifest is also stored in m_embeddedManifest so that
            // checkForWebClientUpdates can look up newer versions of the same package id.
            var package = m_embeddedManifest = PackageHelper.ExtractManifest(webClientPath);
            if (package != null)
            {
                var installedPackage = packageManager.FindPackage(package.Id, true);
                // Example: embedded 2.0 against installed 1.9 installs; embedded 2.0 against
                // installed 2.0 or 2.1 skips to the copy step. If no manifest could be read, the
                // install is skipped but the copy still runs.
                if (installedPackage == null || installedPackage.Version < package.Version)
                {
                    var updateResult = packageManager.InstallPackage(webClientPath).Result;
                    if (!updateResult)
                    {
                        LogManager.WriteError("Can't install Installation view web client");
                        return;
                    }
                }
            }

            var tempWebClientPath = GetTempWebClientFolder();
            // The temp folder is deleted before the copy so that files left over from an earlier
            // web client do not mix with the current one.
            DalroVio.IO.Directory.TryDelete(tempWebClientPath, true);
            if (!DalroVio.IO.Directory.TryCopy(GetAppdataWebClientFolder(), tempWebClientPath, true, true))
            {
                LogManager.WriteError("Can't copy installation view web client to temp");
                return;
            }

            // The online update check is started without waiting for it, so this method carries on
            // to the restart step at once.
            Task.Factory.StartNew(async () =>
            {
                await checkForWebClientUpdates();
            });

            if (m_webWorker != null)
            {
                // Only a worker that is already running is restarted, so it picks up the refreshed
                // copy; a stopped worker is left for updateWebServerRunnningStatus to start.
                if (m_webWorker.Running)
                {
                    m_webWorker.StopWebServer(-1);
                    System.Threading.Thread.Sleep(200);
                    m_webWorker.StartWebServer();
                }
            }
        }

        /// <summary>
        /// Runs the web server only in SystemMode.Managed and stops it in every other mode; the
        /// field is copied to a local first so that one worker instance is checked and then used.
        /// </summary>
        private void updateWebServerRunnningStatus()
        {
            var worker = m_webWorker;
            if (worker == null)
                return;

            if (IoC.Get<IProvideSystemMode>().SystemMode == SystemMode.Managed)
            {
                worker.StartWebServer();
            }
            else
            {
                worker.StopWebServer(WEB_SERVER_STOP_TIMEOUT);
            }
        }

        /// <summary>
        /// Subscribes to project mode changes and, because no change event fires for the current
        /// mode, activates the views at once when the project is already in Project mode.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            var projectMode = IoC.Get<IProvideProjectMode>();
            projectMode.ProjectModeChanged += ProjModeProv_ProjectModeChanged;
            if (projectMode.ProjectMode == ProjectMode.Project)
            {
                activateInstallationView();
            }

            AudioSystem.Resetted += AudioSystemOnResetted;
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();

            var projectMode = IoC.Get<IProvideProjectMode>();
            projectMode.ProjectModeChanged -= ProjModeProv_ProjectModeChanged;
            // The views are active only in Project mode, so deactivation runs only then; otherwise
            // it was already done when the mode changed.
            if (projectMode.ProjectMode == ProjectMode.Project)
            {
                deactivateInstallationView();
            }
            AudioSystem.Resetted -= AudioSystemOnResetted;
        }

        /// <summary>
        /// Stops the web server before the base shutdown runs.
        /// </summary>
        protected override void OnShutdown()
        {
            m_webWorker?.StopWebServer(WEB_SERVER_STOP_TIMEOUT);

            base.OnShutdown();
        }

        /// <summary>
        /// Copies an image into the images subfolder of the temp web client folder and returns its
        /// web path. Example: "D:\pics\logo.png" becomes "/webapp/images/logo.png". A blank path or
        /// a path without a file name returns an empty string.
        /// </summary>
        public static string CopyImageToWebClientTemp(string imagePath)
        {
            if (string.IsNullOrWhiteSpace(imagePath))
                return string.Empty;

            var fileName = Path.GetFileName(imagePath);
            if (string.IsNullOrWhiteSpace(fileName))
                return string.Empty;


            var imageDir = Path.Combine(GetTempWebClientFolder(), "images");
            DalroVio.IO.Directory.Ensure(imageDir);

            var tempPath = Path.Combine(imageDir, fileName);
            // An existing file with the same name is kept, so two different images sharing a file
            // name both map to the copy made first.
            if (!File.Exists(tempPath))
            {
                DalroVio.IO.File.TryCopy(imagePath, tempPath, true);
            }

            return $"/webapp/images/{fileName}";
        }

        /// <summary>
        /// App-data root for this plugin; the folder is created if missing, so callers always get
        /// an existing directory.
        /// </summary>
        public static string GetAppdataFolder()
        {
            var path = Path.Combine(IoC.Get<IApplicationInfo>().AppDataDirectory, "InstallationViews");
            DalroVio.IO.Directory.Ensure(path);
            return path;
        }

        /// <summary>
        /// Install location of the web client, used as the source when tryInstallWebClient
        /// refreshes the temp copy.
        /// </summary>
        public static string GetAppdataWebClientFolder()
        {
            var path = Path.Combine(GetAppdataFolder(), "WebClient");
            DalroVio.IO.Directory.Ensure(path);
            return path;
        }

        /// <summary>
        /// Temp root for this plugin, created if missing; imported images are also placed here by
        /// ImportFromFolder.
        /// </summary>
        public static string GetTempFolder()
        {
            var path = Path.Combine(DalroVio.IO.TempManager.GetTempFolder(), "InstallationViews");
            DalroVio.IO.Directory.Ensure(path);
            return path;
        }

        /// <summary>
        /// Temp copy of the web client, deleted and rebuilt by tryInstallWebClient, with images
        /// added by CopyImageToWebClientTemp.
        /// </summary>
        public static string GetTempWebClientFolder()
        {
            var path = Path.Combine(GetTempFolder(), "WebClient");
            DalroVio.IO.Directory.Ensure(path);
            return path;
        }

        /// <summary>
        /// Builds the web views JSON and replaces every image path with its bare file name. If
        /// imageDir is given, each image is also copied there. The hash is computed after the
        /// rewrite, so it depends on file names, not on where images sit on disk.
        /// </summary>
        private WebViewsJson prepareWebViewsJson(WebViews views, string imageDir = null)
        {
            var json = WebViews.ToJson(views);
            var pages = json.WebViews.SelectMany(w => w.Pages);
            foreach (var page in pages)
            {
                // Example: ImageSource "C:\pics\bg.png" with an imageDir is copied to
                // imageDir\bg.png and stored as "bg.png". Without an imageDir, as in
                // DataMatchesReadConfig, only the path is rewritten.
                if (page.BackgroundImage.IsBackgroundImage)
                {
                    var fileName = Path.GetFileName(page.BackgroundImage.ImageSource);
                    if (fileName != null)
                    {
                        if (imageDir != null)
                        {
                            var dest = Path.Combine(imageDir, fileName);
                            DalroVio.IO.File.TryCopy(page.BackgroundImage.ImageSource, dest, true);
                        }

                        page.BackgroundImage.ImageSource = fileName;
                    }
                }

                // Only picture controls with a non-blank ImageUrl are rewritten; other controls
                // keep their values.
                var images = page.Controls.OfType<PictureControlJson>().Where(item => !string.IsNullOrWhiteSpace(item.ImageUrl));
                foreach (var image in images)
                {
                    var fileName = Path.GetFileName(image.ImageUrl);
                    if (fileName != null)
                    {
                        if (imageDir != null)
                        {
                            var dest = Path.Combine(imageDir, fileName);
                            DalroVio.IO.File.TryCopy(image.ImageUrl, dest, true);
                        }

                        image.ImageUrl = fileName;
                    }
                }
            }

            // The hash uses compact JSON and IgnoreInHashContractResolver, so properties that
            // resolver leaves out do not change it; the app and wall mount hashes use default
            // serialization.
            json.Hash = CryptoHelper.CalculateSHA1(JsonConvert.SerializeObject(json, Formatting.None, new JsonSerializerSettings() { ContractResolver = IgnoreInHashContractResolver.Instance }));

            return json;
        }

        /// <summary>
        /// Converts the app views to JSON and stamps an SHA-1 of their compact serialization; no
        /// image handling is needed here.
        /// </summary>
        private AppViewsJson prepareAppViewsJson(AppViews views)
        {
            var json = AppViews.ToJson(views);
            json.Hash = CryptoHelper.CalculateSHA1(JsonConvert.SerializeObject(json, Formatting.None));

            return json;
        }

        /// <summary>
        /// Builds one wall mount view per touch panel in the audio system. The view combines that
        /// panel's permissions with the zones it controls, the global scenes and every source. The
        /// lists are sorted by index or id, so their order, and so the hash, does not depend on
        /// enumeration order.
        /// </summary>
        private WMViewsJson prepareWMViewsJson()
        {
            var wmViewsJson = new WMViewsJson()
            {
                WallMountViews = new List<WMViewJson>()
            };

            var touchPanels = Caliburn.Micro.IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<ITouchPanelEntity>();
            foreach (var touchPanel in touchPanels)
            {
                // A passcode is exported only when it is active; otherwise Code is an empty
                // string.
                var wmjson = new WMViewJson()
                {
                    Name = touchPanel.Name,
                    Id = touchPanel.PhysicalEntityId,
                    Code = touchPanel.IsPasscodeActive.EditableState ? touchPanel.Passcode.EditableState : string.Empty,
                    Hidden = false,
                    
                    Scenes = InstallationSystemManager.Instance.Scenes.Select(x => new WMSceneJson { Id = x.SceneId, Name = x.Name, Index = x.Index })
                        .OrderBy(s => s.Index)
                        .ToList(),
                    Zones = touchPanel.ControlledZones.OrderBy(z => z.Index).Select(x => new WMZoneJson
                    {
                        Id = x.ZoneId,
                        Name = x.Name,
                        ReadOnlyActiveSource = x.IsActiveSourceBlocked || !touchPanel.Source.EditableState,
                        ReadOnlyGain = x.IsGainBlocked || !touchPanel.Level.EditableState,
                        ReadOnlyMute = !touchPanel.Mute.EditableState,
                        AvailableSources = x.Zoned.OfType<ISourceEntity>().OrderBy(s => s.Name).Select(s => s.SourceId).ToList(),
                        SubZones = x.SubZones.Select(a => a.SubZoneId).ToList(),
                    })
                        .ToList(),
                    Sources = Caliburn.Micro.IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<ISourceEntity>()
                                .OrderBy(s => s.SourceId)
                                .Select(x => new WMSourceJson
                                {
                                    Id = x.SourceId,
                                    Name = x.Name,
                                    ReadOnlyMute = false,
                                    ReadOnlyGain = false,
                                    IsHidden = x is IPrioritySourceGpiEntity
                                    , PartialSupportedZones = x.InvalidLinkedZones?.Select(z => z.ZoneId).OrderBy(s => s).ToList() ?? new List<uint>()
                                })
                                .ToList(),

                    ShowPower = touchPanel.Power.EditableState,
                    ShowScenes = touchPanel.Scenes.EditableState,
                    ShowZones = (touchPanel.Level.EditableState || touchPanel.Source.EditableState || touchPanel.Mute.EditableState) && touchPanel.ControlledZones.Count > 0,
                    ShowSubZones = touchPanel.Level.EditableState && touchPanel.ControlledSubZones.Count > 0,
                    ReadOnlyScenes = InstallationSystemManager.Instance.AreScenesBlocked,
                    ReadOnlyPower = false,
                    SubZones = touchPanel.ControlledZones.SelectMany(x => x.SubZones).Merge(touchPanel.ControlledSubZones)
                        .Distinct()
                        .Select(sub => new WMSubZoneJson { Id = sub.SubZoneId, Name = sub.Name, ReadOnlyGain = sub.IsGainBlocked })
                        .ToList()
                };

                wmViewsJson.WallMountViews.Add(wmjson);
            }

           
            // SHA-1 of the compact JSON, set after all views are added; it is compared against the
            // server's wall mount version in DataMatchesReadConfig.
            wmViewsJson.Hash = CryptoHelper.CalculateSHA1(JsonConvert.SerializeObject(wmViewsJson, Formatting.None));

            return wmViewsJson;
        }

        /// <summary>
        /// Compares local views with the first found device that has the Server flag, in the order
        /// web, app, wall mount, and returns at the first difference. Wall mounts are compared only
        /// when the app views already match.
        /// </summary>
        public async Task<InstSysDesyncSeverity> DataMatchesReadConfig(List<InstSysRemoteDevice> found)
        {
            var server = found.FirstOrDefault(x => x.Type.HasFlag(DeviceType.Server));
            // Without a server, any web or app view counts as a major desync, and having none
            // counts as a match.
            if (server == null)
                return HasSomethingToDeploy() ? InstSysDesyncSeverity.MajorIssue : InstSysDesyncSeverity.Match;

            var viewPlugin = IoC.Get<ViewModels.InstallationViews>();

            //Webviews
            var webViewsVersion = prepareWebViewsJson(viewPlugin.WebViews).Hash;
            var webViewsServer = await InstallationSystemCommandsHelper.GetWebViewsVersion(server);

            if (webViewsVersion != webViewsServer)
                return InstSysDesyncSeverity.MajorIssue;

            //AppViews
            var appViews = prepareAppViewsJson(viewPlugin.AppViews);
            var appViewsServer = await IvWebSocketHandler.GetFullAppViews(server);
            if (appViewsServer == null)
                return InstSysDesyncSeverity.MajorIssue;

            // If the app views differ, Name, Code and Hidden are blanked on both sides and the
            // lists are compared again. A match then means only those fields differ, which counts
            // as a minor issue. This mutates the server list and the freshly built local JSON
            // only.
            if (!appViews.AppViews.IsEqual(appViewsServer))
            {
                foreach (var appViewJson in appViews.AppViews)
                {
                    appViewJson.Name = "";
                    appViewJson.Code = "";
                    appViewJson.Hidden = false;
                }

                foreach (var appViewJson in appViewsServer)
                {
                    appViewJson.Name = "";
                    appViewJson.Code = "";
                    appViewJson.Hidden = false;
                }

                return appViews.AppViews.IsEqual(appViewsServer)? InstSysDesyncSeverity.MinorIssue : InstSysDesyncSeverity.MajorIssue;
            }

            //WallMounts
            var wmVersion = prepareWMViewsJson().Hash;
            var wmServer = await InstallationSystemCommandsHelper.GetWallMountViewsVersion(server);

            return wmVersion == wmServer ? InstSysDesyncSeverity.Match : InstSysDesyncSeverity.MajorIssue;
        }


        /// <summary>
        /// Writes the three JSON files under the given root, creating the folders as needed and
        /// copying web view images into Web/img. Existing files are overwritten. It returns true
        /// whenever it completes, and IO errors surface as exceptions.
        /// </summary>
        public bool ExportToFolder(string path)
        {
            //WebViews
            var webViewsPath = Path.Combine(path, WEB_VIEWS_PATH);
            Directory.CreateDirectory(webViewsPath);

            var webViewsImgPath = Path.Combine(webViewsPath, WEB_VIEWS_IMAGES_PATH);
            Directory.CreateDirectory(webViewsImgPath);

            var ivPlugin = IoC.Get<ViewModels.InstallationViews>();
            using (var file = File.CreateText(Path.Combine(webViewsPath, WEB_VIEWS_JSON_NAME)))
            {
                m_jsonSerializer.Serialize(file, prepareWebViewsJson(ivPlugin.WebViews, webViewsImgPath));
            }

            //AppViews
            var appViewsPath = Path.Combine(path, APP_VIEWS_PATH);
            Directory.CreateDirectory(appViewsPath);

            using (var file = File.CreateText(Path.Combine(appViewsPath, APP_VIEWS_JSON_NAME)))
            {
                m_jsonSerializer.Serialize(file, prepareAppViewsJson(ivPlugin.AppViews));
            }

            //WallMount
            var wmViewsPath = Path.Combine(path, WM_VIEWS_PATH);
            Directory.CreateDirectory(wmViewsPath);

            using (var file = File.CreateText(Path.Combine(wmViewsPath, WM_VIEWS_JSON_NAME)))
            {
                m_jsonSerializer.Serialize(file, prepareWMViewsJson());
            }


            return true;
        }

        /// <summary>
        /// Only web views and app views count; wall mount views are not considered.
        /// </summary>
        public bool HasSomethingToDeploy()
        {
            var installationView = IoC.Get<ViewModels.InstallationViews>();
            return installationView.WebViews.Items.Count > 0 || installationView.AppViews.Items.Count > 0;
        }

        /// <summary>
        /// Fails when any web view page or any app view reports it is not ready. The error message
        /// box is shown only when showMessageBox is true, and the result is false either way.
        /// </summary>
        public bool CanBeDeployed(bool showMessageBox)
        {
            var installationView = IoC.Get<ViewModels.InstallationViews>();

            if (installationView.WebViews.Items.Any(webViewsItem => webViewsItem.Pages.Any(page => !page.IsReadyForDeploy())) ||
                installationView.AppViews.Items.Any(appViewsItem => !appViewsItem.IsReadyForDeploy()))
            {
                if (showMessageBox)
                {
                    IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                        LocalizationManager.GetResource<string>(TextKeysInstallationViews.SystemDeployErrorControlNotConfigured),
                        LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, null);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the files written by ExportToFolder and appends their views to the pane's existing
        /// ones without clearing them. Images are copied from Web/img into the temp folder and
        /// pointed to there. A missing JSON file makes File.OpenText throw.
        /// </summary>
        public bool ImportFromFolder(string path)
        {
            var pane = IoC.Get<ViewModels.InstallationViews>();

            //WebViews
            var webViewsPath = Path.Combine(path, WEB_VIEWS_PATH);
            using (var file = File.OpenText(Path.Combine(webViewsPath, WEB_VIEWS_JSON_NAME)))
            {
                var webViewsImgPath = Path.Combine(webViewsPath, WEB_VIEWS_IMAGES_PATH);

                var json = (WebViewsJson)m_jsonSerializer.Deserialize(file, typeof(WebViewsJson));
                foreach (var page in json.WebViews.SelectMany(w => w.Pages))
                {
                    if (page.BackgroundImage.IsBackgroundImage)
                    {
                        // Separators are normalized before taking the file name, so a name written
                        // with either separator yields the same file.
                        var fileName = Path.GetFileName(DalroVio.IO.Path.NormalizeSeparators(page.BackgroundImage.ImageSource));
                        if (fileName != null)
                        {
                            var src = Path.Combine(webViewsImgPath, fileName);
                            // Background images are copied flat into the temp folder root.
                            // ImageSource is set to the copied file.
                            var dst = Path.Combine(GetTempFolder(), fileName);
                            DalroVio.IO.File.TryCopy(src, dst, true);
                            page.BackgroundImage.ImageSource = dst;
                        }
                    }

                    var images = page.Controls.OfType<PictureControlJson>().Where(item => !string.IsNullOrWhiteSpace(item.ImageUrl));
                    foreach (var image in images)
                    {
                        var tempFolder = GetTempFolder();
                        // Example: ImageUrl "sub\a.png" becomes <temp>\sub\a.png and is kept.
                        // "..\..\a.png" or an absolute "C:\x\a.png" resolves outside the temp
                        // folder and is reduced to <temp>\a.png.
                        var imagePath = Path.Combine(tempFolder, DalroVio.IO.Path.NormalizeSeparators(image.ImageUrl));
                        if (!isInsideFolder(imagePath, tempFolder))
                        {
                            imagePath = Path.Combine(tempFolder, Path.GetFileName(imagePath));
                        }

                        image.ImageUrl = imagePath;
                        var fileName = Path.GetFileName(image.ImageUrl);
                        if (fileName != null)
                        {
                            // The source is always the file with the same name in Web/img,
                            // whatever folder part the URL had.
                            DalroVio.IO.File.TryCopy(Path.Combine(webViewsImgPath, fileName), image.ImageUrl, true);
                        }
                    }
                }

                pane.WebViews.Items.AddRange(json.WebViews.Select(v => WebViewJson.FromJson(v, pane.WebViews)));
                // The first web view is activated only when the web views tab is the pane's active
                // item; otherwise activation is left to the tab.
                var activePage = pane.WebViews.Items.FirstOrDefault();
                if (activePage != null && pane.ActiveItem == pane.WebViews)
                {
                    pane.WebViews.ActivateItem(activePage);
                }
            }

            //AppViews
            var appViewsPath = Path.Combine(path, APP_VIEWS_PATH);
            using (var file = File.OpenText(Path.Combine(appViewsPath, APP_VIEWS_JSON_NAME)))
            {
                var json = (AppViewsJson)m_jsonSerializer.Deserialize(file, typeof(AppViewsJson));
                // App views are appended the same way, and the first is activated only when the
                // app views tab is active.
                pane.AppViews.Items.AddRange(json.AppViews.Select(v => AppViewJson.FromJson(v, pane.AppViews)));
                var activePage = pane.AppViews.Items.FirstOrDefault();
                if (activePage != null && pane.ActiveItem == pane.AppViews)
                {
                    pane.AppViews.ActivateItem(activePage);
                }
            }

            return true;
        }

        /// <summary>
        /// Compares full paths case-insensitively after adding a trailing separator to the folder.
        /// Without it, "C:\tmp\Views2\x" would count as inside "C:\tmp\Views".
        /// </summary>
        private static bool isInsideFolder(string path, string folder)
        {
            var root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;

            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Yields one protocol: app view messages from web sockets are handed to
        /// IvWebSocketHandler.ManageAppViewsJson.
        /// </summary>
        public IEnumerable<(WebSocketProtocol, Action<string>)> GetWsProtocols()
        {
            yield return (WebSocketProtocol.IvAppViews, IvWebSocketHandler.ManageAppViewsJson);
        }

        /// <summary>
        /// The status id is the GUID from this class's PluginInformation attribute. It stores four
        /// project-info settings and nests the view model's own status under "InstallationViews".
        /// </summary>
        public BaseStatus GetStatus(StatusOperation operation = default)
        {
            var status = new BaseStatus { Id = typeof(InstallationViewsPlugin).GetAttributeValue((PluginInformationAttribute amb) => amb.Guid).ToString() };

            var projInfos = IoC.Get<IProvideProjectInfos>();
            status.Registry[nameof(projInfos.ExcludeLocalHost)] = projInfos.ExcludeLocalHost;
            status.Registry[nameof(projInfos.ViewsHostsSort)] = projInfos.ViewsHostsSort;
            status.Registry[nameof(projInfos.ViewsHostsIsSortAsc)] = projInfos.ViewsHostsIsSortAsc;
            status.Registry[nameof(projInfos.IsShownViewsHostTab)] = projInfos.IsShownViewsHostTab;
            status.Registry["InstallationViews"] = IoC.Get<ViewModels.InstallationViews>().GetStatus(operation);

            return status;
        }
        public void SetStatus(BaseStatus status, StatusOperation operation = default)
        {
            var projInfos = IoC.Get<IProvideProjectInfos>();
            if (status.Registry.TryGetValue(nameof(projInfos.ExcludeLocalHost), out bool exclude))
                projInfos.ExcludeLocalHost = exclude;
            // Unlike the other settings, a missing sort value is not left alone but reset to 1.
            projInfos.ViewsHostsSort = status.Registry.TryGetValue(nameof(projInfos.ViewsHostsSort), out int sort) ? sort : 1;
            if (status.Registry.TryGetValue(nameof(projInfos.ViewsHostsIsSortAsc), out bool isSortAsc))
                projInfos.ViewsHostsIsSortAsc = isSortAsc;
            if (status.Registry.TryGetValue(nameof(projInfos.IsShownViewsHostTab), out bool isShown))
                projInfos.IsShownViewsHostTab = isShown;
            // The nested entry is cast with "as", so a value that is not a BaseStatus reaches the
            // view model as null.
            if (status.Registry.ContainsKey("InstallationViews"))
                IoC.Get<ViewModels.InstallationViews>().SetStatus(status.Registry["InstallationViews"] as BaseStatus, operation);
        }
    }
}
