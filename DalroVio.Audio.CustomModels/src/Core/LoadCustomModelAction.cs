using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using DalroVio.Audio.CustomModels.Core.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.PackageManager;
using DalroVio.PackageManager.Package.InstallActions;
using DalroVio.Xml.Serialization;

namespace DalroVio.Audio.CustomModels.Core
{
    /// <summary>
    /// Package step that loads the custom models of an installed model file into the running
    /// system through the registered loader, so they are usable without a restart.
    /// </summary>
    public class LoadCustomModelAction : BaseInstallAction
    {
        // Not given by any package in the sources: chosen in the style of the other actions.
        public const string ACTION_ID = "LOAD_CUSTOM_MODEL";

        public const int CURRENT_VERSION = 1;

        /// <summary>
        /// The loader that receives the models; the custom models plugin sets itself here.
        /// </summary>
        public static ICustomModelsLoader Loader { get; set; }

        public int ActionVersion { get; private set; }

        /// <summary>
        /// The model file, relative to the install folder.
        /// </summary>
        public string File { get; private set; }

        public LoadCustomModelAction() : this(string.Empty)
        {
        }

        public LoadCustomModelAction(string file)
        {
            File = file;
        }

        public override bool Deserialize(dynamic dynamicObject)
        {
            dynamic action = dynamicObject;
            try
            {
                ActionVersion = action.actionVersion;

                if (ActionVersion > CURRENT_VERSION)
                    return false;

                File = IO.Path.NormalizeSeparators((string)action.file);
                return true;
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage());
                return false;
            }
        }

        public override InstallationResult Install(string baseInstallDir, string dataDir, string workingDir)
        {
            // Without a running loader the models come in at the next start, when the plugin
            // reads its folders.
            if (Loader == null)
                return new InstallationResult(true, true);

            try
            {
                string filePath = Path.Combine(baseInstallDir, File);
                CustomModelsInfo info;
                using (XmlReader reader = XmlReader.Create(filePath))
                {
                    info = (CustomModelsInfo)XmlSerializerCache.Default.GetSerializer(typeof(CustomModelsInfo)).Deserialize(reader);
                }

                InstallationResult result = InstallationResult.Success;
                foreach (CustomModelInfo model in info.Models)
                {
                    if (!Loader.AddCustomModel(model, Path.GetDirectoryName(filePath)))
                        result = InstallationResult.Failure;
                }
                return result;
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage());
                return InstallationResult.Failure;
            }
        }

        public override object Serialize()
        {
            return new { actionVersion = CURRENT_VERSION, file = File };
        }

        public override InstallationResult Uninstall(string baseInstallDir, string workingDir)
        {
            // Emitted model types cannot be unloaded: they are gone after a restart, once the
            // model file has been removed.
            LogManager.WriteTrace($"Custom models of '{File}' stay loaded until the next start");
            return new InstallationResult(true, true);
        }
    }
}
