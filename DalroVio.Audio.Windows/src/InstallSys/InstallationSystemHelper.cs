using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Entities.InstallSys.Interfaces;
using DalroVio.Audio.Windows.Scenes;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Plugins;

namespace DalroVio.Audio.Windows.InstallSys
{
    /// <summary>
    /// The installation system's data in a project folder: the total configuration (layout,
    /// scenes and active scene) in one file, the snapshot of each device to deploy, and the data of
    /// each installation-system plug-in in a folder named after the plug-in's part.
    /// </summary>
    public static class InstallationSystemHelper
    {
        public const string CONFIGURATION_FILE_NAME = "Configuration.json";
        public const string SNAPSHOT_FILE_EXTENSION = ".csv";

        /// <summary>
        /// Writes the configuration, the snapshot of every device among the entities that is to be
        /// deployed (named by its installation-system device id) and the data of the plug-ins that
        /// have something to deploy. False when a file cannot be written, a device gives no
        /// snapshot or a plug-in fails its export.
        /// </summary>
        public static bool ExportToFolder(string folder, TotalConfigurationStatus configuration, IEnumerable<IEntity> entities)
        {
            try
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, CONFIGURATION_FILE_NAME), JsonConvert.SerializeObject(configuration, Formatting.Indented));

                foreach (IInstSysDeployableDevice device in entities.OfType<IInstSysDeployableDevice>().Where(x => x.ShouldBeDeployed()))
                {
                    if (!device.TryGenerateSnapshot(Path.Combine(folder, device.DeviceId + SNAPSHOT_FILE_EXTENSION)))
                    {
                        LogManager.WriteError($"InstallationSystemHelper: snapshot of device {device.DeviceId} not generated");
                        return false;
                    }
                }

                foreach (IInstSysPlugin plugin in PluginManager.ActivePlugins.OfType<IInstSysPlugin>().Where(x => x.HasSomethingToDeploy()))
                {
                    string pluginFolder = Path.Combine(folder, plugin.InstSysId);
                    Directory.CreateDirectory(pluginFolder);
                    if (!plugin.ExportToFolder(pluginFolder))
                    {
                        LogManager.WriteError($"InstallationSystemHelper: export of {plugin.InstSysId} failed");
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage("InstallationSystemHelper: exception while exporting the installation system"));
                return false;
            }
        }

        /// <summary>
        /// The project's part of the installation system, read in every mode: the scenes of the
        /// folder's configuration replace those of the installation system manager. A folder
        /// without a readable configuration leaves the scenes as they are.
        /// </summary>
        public static void ImportProjectInfoFromFolder(string folder)
        {
            TotalConfigurationStatus configuration = readConfiguration(folder);
            if (configuration == null)
            {
                return;
            }

            InstallationSystemManager manager = InstallationSystemManager.Instance;
            foreach (Scene scene in manager.Scenes.ToList())
            {
                manager.RemoveScene(scene);
            }

            foreach (SceneStatus scene in configuration.Scenes ?? new List<SceneStatus>())
            {
                manager.AddScene(scene.Id, scene, false);
            }
        }

        /// <summary>
        /// The installation status (installation mode only): the configuration's active scene is
        /// made the active one of the installation system manager (no active scene when the scenes
        /// do not hold it) and each plug-in imports the data of its folder. False when the folder
        /// has no readable configuration or a plug-in fails its import.
        /// </summary>
        public static bool ImportFromFolder(string folder)
        {
            TotalConfigurationStatus configuration = readConfiguration(folder);
            if (configuration == null)
            {
                return false;
            }

            InstallationSystemManager manager = InstallationSystemManager.Instance;
            manager.SetActiveScene(configuration.ActiveScene == null ? null : manager.Scenes.FirstOrDefault(x => x.SceneId == configuration.ActiveScene.Id));
            manager.IsActiveSceneModified = false;

            try
            {
                foreach (IInstSysPlugin plugin in PluginManager.ActivePlugins.OfType<IInstSysPlugin>())
                {
                    string pluginFolder = Path.Combine(folder, plugin.InstSysId);
                    if (Directory.Exists(pluginFolder) && !plugin.ImportFromFolder(pluginFolder))
                    {
                        LogManager.WriteError($"InstallationSystemHelper: import of {plugin.InstSysId} failed");
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage("InstallationSystemHelper: exception while importing the installation system"));
                return false;
            }
        }

        private static TotalConfigurationStatus readConfiguration(string folder)
        {
            string path = Path.Combine(folder, CONFIGURATION_FILE_NAME);
            if (!File.Exists(path))
            {
                LogManager.WriteWarning($"InstallationSystemHelper: no installation system configuration in {folder}");
                return null;
            }

            try
            {
                return JsonConvert.DeserializeObject<TotalConfigurationStatus>(File.ReadAllText(path));
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage("InstallationSystemHelper: unreadable installation system configuration"));
                return null;
            }
        }
    }
}
