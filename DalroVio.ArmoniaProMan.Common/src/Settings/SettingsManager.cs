using Caliburn.Micro;
using DalroVio.ArmoniaProMan.Common.Model;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.MVVM.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DalroVio.ArmoniaProMan.Common.Settings
{
    /// <summary>
    /// Manage access to settings data
    /// Provides static access to application's settings manager
    /// Unique instance
    /// <remarks>Every model and preset detail loaded, is stored in this manager</remarks>
    /// </summary>
    public class SettingsManager
    {
        /// <summary>
        /// Folder containing base data
        /// </summary>
        public const string SETTINGS_FOLDER = "Settings";

        /// <summary>
        /// Firmware file folder
        /// </summary>
        public const string FIRMWARE_FOLDER = "Firmware";

        /// <summary>
        /// Firmware Display file folder
        /// </summary>
        public const string FIRMWARE_DISPLAY_FOLDER = "Firmware Display";

        /// <summary>
        /// Models file folder
        /// </summary>
        protected const string MODELS_FOLDER = "Models";

        /// <summary>
        /// Loto Configuration folder
        /// </summary>
        protected const string CONFIGURATION_FOLDER = "Configuration";

        /// <summary>
        /// Loto or HarbingerX Configuration file name
        /// </summary>
        protected const string CONFIGURATION_FILE = "configuration.xml";

        /// <summary>
        /// Models files extension
        /// </summary>
        public const string MODELS_EXT = ".xml";

        /// <summary>
        /// Firmware files extension
        /// </summary>
        public const string FIRMWARE_EXT = ".bin";

        /// <summary>
        /// LOTO and Harbingerx Firmware files extension
        /// </summary>
        public const string FIRMWARE_EXT_LOTO = ".zip";

        /// <summary>
        /// Pam file folder
        /// </summary>
        public const string PAM_FOLDER = "Pam";

        /// <summary>
        /// Preset file folder
        /// </summary>
        public const string PRESET_FOLDER = "Presets";

        /// <summary>
        /// Speaker library folder
        /// </summary>
        public const string SPEAKERLIBRARY_FOLDER = "SpeakersLibrary";

        /// <summary>
        /// Oem logo and configs folder
        /// </summary>
        public const string OEM_FOLDER = "Oem";

        /// <summary>
        /// Oem default logo name
        /// </summary>
        public const string DEFAULT_LOGO_NAME = "logo.png";

        /// <summary>
        /// Firmware feed folder
        /// </summary>
        protected const string FPSPK_UPDATES_FOLDER = "FPSPKUpdates";

        /// <summary>
        /// Plugins folder
        /// </summary>
        protected const string PLUGIN_FOLDER = "Plugins";

        /// <summary>
        /// Files that will not be uninstalled file folder
        /// </summary>
        protected const string FILES_THAT_WILL_NOT_BE_UNINSTALLED_FODLER = "FilesThatWillNotBeUninstalled";

        /// <summary>
        /// Module file folder
        /// </summary>
        public const string MODULE_FOLDER = "Modules";

        /// <summary>
        /// Model file folder
        /// </summary>
        protected const string MODEL_FOLDER = "Model";

        /// <summary>
        /// Custom or Forged model file folder
        /// </summary>
        protected const string CUSTOM_MODELS_FOLDER = "CustomModels";

        /// <summary>
        /// Splash screen image folder
        /// </summary>
        protected const string IMAGES_FOLDER = "Images";

        /// <summary>
        /// Module files extension
        /// </summary>
        public const string MODULE_EXT = ".xml";

        /// <summary>
        /// Preset files extension
        /// </summary>
        public const string PRESET_EXT = ".preset";

        /// <summary>
        /// PAM (Product Account Manager) files extension
        /// </summary>
        public const string PAM_V1_EXT = ".pam";

        /// <summary>
        /// PAM (Product Account Manager) files extension
        /// </summary>
        public const string PAM_V2_EXT = ".pam2";

        /// <summary>
        /// Unlike the other extension constants this one carries no leading dot, so it is not a
        /// drop-in suffix for a file name.
        /// </summary>
        public const string PPM_EXTENSION = "ppm";

        /// <summary>
        /// Splash file name
        /// </summary>
        public const string TTM_SPLASH_FILENAME = "splash.bmp";

        /// <summary>
        /// Firmware display splashscreen
        /// </summary>
        public const string FW_DISPLAY_SPLASHSCREEN = "FWSplash";

        /// <summary>
        /// Current OEM Manufacturer code
        /// </summary>
        private const string MANUFACTURER_CODE = "{{manufacturercode}}";
        
        /// <summary>
        ///  Speaker library file template
        /// </summary>
        public const string SPEAKER_LIBRARY_STORE_FILE = "library-{{manufacturercode}}.xml";
        
        /// <summary>
        /// File storage template
        /// </summary>
        public const string FILES_STORE_FILE = "files-{{manufacturercode}}.xml";

        /// <summary>
        /// Garsalin root path
        /// </summary>
        private const string GARSALIN_MODEL_FOLDER = "Garsalin";

        /// <summary>
        /// Firmware Display File name
        /// </summary>
        public const string TTM_FIRMWARE_DISPLAY_ARCHIVE_NAME = "TEMPLATE.pkg";

        /// <summary>
        /// Firmware Display File name
        /// </summary>
        public const string TTM_TEMPLATE_FIRMWARE_DISPLAY_ARCHIVE_NAME = TTM_FIRMWARE_DISPLAY_ARCHIVE_NAME+".crypt";

        /// <summary>
        /// Firmware Display default json version
        /// </summary>
        public const string TTM_DEFAULT_FIRMWARE_DISPLAY_JSONFILE = "ttm_versions.json";

        /// <summary>
        /// Model Store
        /// </summary>
        public List<ModelData> KnownModels;

        /// <summary>
        /// Wrapped access to the host
        /// </summary>
        public static IHostApplication Host { get; set; }

        /// <summary>
        /// Singleton implementation
        /// </summary>
        private static SettingsManager m_stance;

        /// <summary>
        /// Private constructor for singleton implementation
        /// </summary>
        private SettingsManager()
        {
            // Both lists are created once here and only refilled in place afterwards, so
            // references taken from Presets or Files stay valid across RefreshPresets and
            // RefreshFiles.
            Presets = new ThreadSafeList<PresetData>();
            Files = new ThreadSafeList<GenericFile>();
        }



        /// <summary>
        /// Check if the Speaker Library has a old hierarchy. If it's, move all the files
        /// to a subfolder corresponding to the Manufacturer ID 
        /// </summary>
        public void FixSpeakerPresetLibrary()
        {
            // The old folder is created first so Directory.GetFiles does not throw on a fresh
            // install. Only files directly inside it are listed, never subfolders.
            Ensure(OLD_CustomSpeakerLibraryPath);
            var files = Directory.GetFiles(OLD_CustomSpeakerLibraryPath);

            // The manufacturer subfolder lives inside the old folder. It is created after the
            // listing and is a folder, so it is never among the files moved. File.Move throws if a
            // file of the same name already exists in the target, leaving the remaining files
            // where they were.
            Ensure(CustomSpeakerLibraryPath); 
            foreach (var f in files)
            {
                File.Move(f, Path.Combine(CustomSpeakerLibraryPath, Path.GetFileName(f)));
            }
        }

        /// <summary>
        /// Returns the string "models", which is the folder containing the models files
        /// </summary>
        /// <returns>String containing the models folder</returns>
        public string GetModelsFolder()
        {
            return MODELS_FOLDER;
        }

        /// <summary>
        /// Local preset folder
        /// </summary>
        public string PresetRootPath { get; set; }

        /// <summary>
        /// Local base setting path
        /// </summary>
        public string SettingsRootPath => Path.Combine(Host.Info.AppDataDirectory, SETTINGS_FOLDER);

        /// <summary>
        /// Setting models path
        /// </summary>
        public string ModelsRootPath => Path.Combine(SettingsRootPath, MODELS_FOLDER);

        /// <summary>
        /// Path to Garsalin's models
        /// </summary>
        public string GarsalinModelPath => Path.Combine(ModelsRootPath, GARSALIN_MODEL_FOLDER);

        /// <summary>
        /// OEM Vendor Model Path
        /// </summary>
        public string VendorModelPath => Path.Combine(ModelsRootPath, IoC.Get<DalroVio.WebSDK.OEM.Interfaces.IOemLoginManager>().CurrentWorkspace.OemCompany.ManufacturerCode);

        /// <summary>
        /// Path to local preset library
        /// </summary>
        public string CustomSpeakerLibraryPath => Path.Combine(SettingsRootPath, SPEAKERLIBRARY_FOLDER, IoC.Get<DalroVio.WebSDK.OEM.Interfaces.IOemLoginManager>().CurrentWorkspace.OemCompany.ManufacturerCode);

        /// <summary>
        /// Path to old preset library. will be remove once migrated
        /// </summary>
        public string OLD_CustomSpeakerLibraryPath => Path.Combine(SettingsRootPath, SPEAKERLIBRARY_FOLDER);

        /// <summary>
        /// Generic method to replace the string {{manufacturercode}} contains in a passed file
        /// </summary>
        /// <param name="from">The string where we'll need to replace the manufacturercode</param>
        /// <returns>The result of the replace of the {{manufacturercode}} string</returns>
        private string replaceManufacturerCodeString(string from)

        {
            // Example: library-{{manufacturercode}}.xml with code AB12 becomes library-AB12.xml.
            return from.Replace(MANUFACTURER_CODE, IoC.Get<DalroVio.WebSDK.OEM.Interfaces.IOemLoginManager>().CurrentWorkspace.OemCompany.ManufacturerCode);         
        }


        /// <summary>
        /// Preset library file (OEM Dependent)
        /// </summary>
        public string CustomSpeakerLibraryFile => Path.Combine(CustomSpeakerLibraryPath, replaceManufacturerCodeString(SPEAKER_LIBRARY_STORE_FILE));

        /// <summary>
        /// OEM Images folder (OEM Dependent)
        /// </summary>
        public string OemLogoPath => Path.Combine(VendorModelPath, DEFAULT_LOGO_NAME);

        /// <summary>
        /// File library (OEM Dependent)
        /// </summary>
        public string FileLibraryPath => Path.Combine(SettingsRootPath, replaceManufacturerCodeString(FILES_STORE_FILE));

        /// <summary>
        /// Create missing folders
        /// </summary>
        public void EnsureSettingsPath()
        {
            // The last two need a current workspace, since both embed the manufacturer code.
            Ensure(SettingsRootPath);
            Ensure(ModelsRootPath);
            Ensure(GarsalinModelPath);
            Ensure(VendorModelPath);
            Ensure(CustomSpeakerLibraryPath);
        }

        /// <summary>
        /// Ensures that a dir is created
        /// </summary>
        /// <param name="dir">Directory</param>
        public void Ensure(string dir)
        {
            // Directory.CreateDirectory also builds any missing parent folders, so a single call
            // is enough for a nested path.
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// Return the correct folder for preset settings.
        /// </summary>
        /// <param name="garsalinModels">Garsalin</param>
        /// <param name="dspType">Dsp Type</param>
        /// <returns>Folder path</returns>
        public string getSettingsPath(bool garsalinModels, DspType dspType)
        {
            // The subfolder is the enum member name, so renaming a DspType member moves where its
            // data is looked for.
            if (garsalinModels)
                return Path.Combine(GarsalinModelPath, dspType.ToString());
            else
                return Path.Combine(VendorModelPath, dspType.ToString());
        }

        /// <summary>
        /// Returns {source}Presets/{DspLite}
        /// </summary>
        /// <param name="dspType">dsp type</param>
        /// <returns>Preset path</returns>
        public string getPresetSettingsFolder(DspType dspType)
        {
            // Types not listed here return an empty string. Path.Combine then skips it, and
            // GetPresetPath points at the Presets folder itself.
            string path = "";
            switch(dspType)
            {
                // These folder names do not all match the enum names (Cell is DCell, DigiLite is
                // DspLite), unlike the DspType.ToString folders used for models.
                case DspType.Cell:
                    path = "DCell";
                    break;
                case DspType.DigiMod:
                    path = "DigiMod";
                    break;
                case DspType.DigiModDspD:
                    path = "DigiModDspD";
                    break;
                case DspType.DigiLite:
                    path = "DspLite";
                    break;
            }
            return path;
        }

        /// <summary>
        /// Create a new folder if needed. If folder is present
        /// delete all files inside it.
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        /// <param name="uniqueID">Model ID</param>
        /// <returns>Path</returns>
        public string CreateModelPath(DspType dspType, string uniqueID)
        {
            // Every model of one DSP type shares this folder, and the id only names the per-model
            // Images and Pam subfolders. Only missing folders are created; existing content is
            // left as it is.
            var path = GetModelPath(dspType, uniqueID);
            return CreateModelInPath(path, uniqueID);
        }

        /// <summary>
        /// breaks down the model creation process into a reusable
        /// function, the path can be provided
        /// </summary>
        /// <param name="path">target folder</param>
        /// <param name="uniqueId">model unique id</param>
        /// <returns></returns>
        public string CreateModelInPath(string path, string uniqueId)
        {
            // Resulting layout for id X1: Firmware and Modules are shared by all models in the
            // folder, while Images\X1, Images\X1\FWSplash and Pam\X1 belong to one model.
            Ensure(path);
            Ensure(Path.Combine(path, FIRMWARE_FOLDER));
            Ensure(Path.Combine(path, IMAGES_FOLDER, uniqueId));
            Ensure(Path.Combine(path, IMAGES_FOLDER, uniqueId, FW_DISPLAY_SPLASHSCREEN));
            Ensure(Path.Combine(path, MODULE_FOLDER));
            Ensure(Path.Combine(path, PAM_FOLDER, uniqueId));
            return path;
        }

        /// <summary>
        /// Create or move model's specific folders
        /// Model images and pam files
        /// src -> custom folder
        /// </summary>
        /// <param name="path">Custom path</param>
        /// <param name="dspType">Dsp Type</param>
        /// <param name="uniqueId">Model ID</param>
        /// <returns>return if there is an error or not</returns>
        public bool CopyModelSpecificDetailsIn(string path, DspType dspType, string uniqueId)
        {
            // The source is always the current vendor tree for this DSP type.
            var sourcePath = GetModelPath(dspType, uniqueId);
            return CopyModelSpecificDetailsFromIn(sourcePath, path, dspType, uniqueId);
        }

        /// <summary>
        /// Create or copy model's specific folders
        /// Model images and pam files
        /// src -> dst
        /// </summary>
        /// <param name="sourcePath">the source folder of the material to be copied</param>
        /// <param name="path">Custom path</param>
        /// <param name="dspType">Dsp Type</param>
        /// <param name="uniqueId">Model ID</param>
        /// <returns></returns>
        public bool CopyModelSpecificDetailsFromIn(string sourcePath, string path, DspType dspType, string uniqueId, bool overwriteFiles=false)
        {
            // model xml files
            var modelPath = $"{uniqueId}.xml";
            // The target folder must already exist, as File.Copy does not create it. With
            // overwriteFiles false, an existing model file makes this throw before images and pam
            // are copied.
            File.Copy(Path.Combine(sourcePath, modelPath), Path.Combine(path, modelPath), overwriteFiles);
            // images
            Utils.DirectoryCopy(
                Path.Combine(sourcePath, IMAGES_FOLDER, uniqueId),
                Path.Combine(path, IMAGES_FOLDER, uniqueId), overwriteFiles);
            // pam
            Utils.DirectoryCopy(
                Path.Combine(sourcePath, PAM_FOLDER, uniqueId),
                Path.Combine(path, PAM_FOLDER, uniqueId), overwriteFiles);
            // Always true; any failure surfaces as an exception instead.
            return true;
        }

        /// <summary>
        /// Create or copy model's generic
        /// folders: firmware, modules
        /// in custom folder from src
        /// </summary>
        /// <param name="path">Custom path</param>
        /// <param name="dspType">Dsp Type</param>
        /// <returns></returns>
        public bool CopyModelGenericDetailsIn(string path, DspType dspType, string uniqueId)
        {
            var sourcePath = GetModelPath(dspType, uniqueId);
            return CopyModelGenericDetailsFromIn(sourcePath, path, dspType, uniqueId);
        }

        /// <summary>
        /// Create or copy model's generic
        /// folders: firmware, modules
        /// in custom folder from src
        /// </summary>
        /// <param name="path">Custom path</param>
        /// <param name="dspType">Dsp Type</param>
        /// <returns></returns>
        public bool CopyModelGenericDetailsFromIn(string sourcePath, string path, DspType dspType, string uniqueId, bool overwriteFiles = false)
        {
            // firmware
            Ensure(Path.Combine(sourcePath, FIRMWARE_FOLDER));
            // Both source folders are created when missing so the copies below always find them.
            // This can leave empty folders in the source tree.
            Ensure(Path.Combine(sourcePath, MODULE_FOLDER));

            Utils.DirectoryCopy(Path.Combine(sourcePath, FIRMWARE_FOLDER), Path.Combine(path, FIRMWARE_FOLDER), overwriteFiles);
            Utils.DirectoryCopy(Path.Combine(sourcePath, MODULE_FOLDER), Path.Combine(path, MODULE_FOLDER), overwriteFiles);
            // Always true; failures arrive as exceptions.
            return true;
        }

        /// <summary>
        /// Create custom model export path
        /// </summary>
        /// <param name="path">Export path</param>
        /// <param name="vendorHex">Vendor Name Hex</param>
        /// <returns>Model's path</returns>
        public string CreateCustomModelExportPath(string path, string vendorHex)
        {
            // Example: path D:\Out and vendorHex 0A1B give D:\Out\Models\0A1B.
            var modelPath = Path.Combine(path, MODELS_FOLDER, vendorHex);
            Ensure(modelPath);
            return modelPath;
        }

        /// <summary>
        /// Create vendor's file import folder
        /// </summary>
        /// <param name="vendorName">vendor name</param>
        public string CreateExportPath(string vendorName)
        {
            // Each call returns a fresh temporary folder holding the export layout:
            // CustomModels\<vendor>, Plugins\Presets, Oem and FPSPKUpdates.
            var path = Utils.GetTemporaryDirectory();
            Ensure(Path.Combine(path, CUSTOM_MODELS_FOLDER, vendorName));
            Ensure(Path.Combine(path, PLUGIN_FOLDER, PRESET_FOLDER));
            Ensure(Path.Combine(path, OEM_FOLDER));
            Ensure(Path.Combine(path, FPSPK_UPDATES_FOLDER));
            return path;
        }

        /// <summary>
        /// Collect all presets from a single dsp type
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        /// <returns>Preset ream</returns>
        public string GetPresetPath(DspType dspType)
        {
            // PresetRootPath has to be set first, because Path.Combine throws on a null part.
            // Example: root D:\P with DigiLite gives D:\P\Plugins\Presets\DspLite.
            return Path.Combine(PresetRootPath, PLUGIN_FOLDER, PRESET_FOLDER, getPresetSettingsFolder(dspType));
        }
        
        /// <summary>
        /// Collect the path to module data foldering considering an addition selection
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        /// <param name="selectedModelName">Selected model name</param>
        /// <returns>Module path</returns>
        public string GetModuleFolderPath(DspType dspType, string selectedModelName)
        {
            // Always under the Garsalin tree. A named model uses Modules_<name> only if that
            // folder exists, e.g. Modules_A8. Otherwise the shared Modules folder is used.
            var folder = string.IsNullOrEmpty(selectedModelName) ? MODULE_FOLDER : "Modules_" + selectedModelName;
            if (Directory.Exists(Path.Combine(getSettingsPath(true, dspType), folder)))
                return Path.Combine(getSettingsPath(true, dspType), folder);
            folder = MODULE_FOLDER;
            return Path.Combine(getSettingsPath(true, dspType), folder);
        }

        /// <summary>
        /// Collect the path to model data foldering considering an addition selection
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        /// <param name="selectedModelName">Selected model name</param>
        /// <returns>Module path</returns>
        public string GetModelFolderPath(DspType dspType, string selectedModelName)
        {
            // Same rule as for modules: Model_<name> is used if it exists under the Garsalin tree,
            // else the shared Model folder.
            var folder = string.IsNullOrEmpty(selectedModelName) ? MODEL_FOLDER : "Model_" + selectedModelName;
            if (Directory.Exists(Path.Combine(getSettingsPath(true, dspType), folder)))
                return Path.Combine(getSettingsPath(true, dspType), folder);
            folder = MODEL_FOLDER;
            return Path.Combine(getSettingsPath(true, dspType), folder);
        }

        /// <summary>
        /// Singleton Implemented
        /// </summary>
        public static SettingsManager Istance
        {
            get
            {
                // Created on first access; every caller after that shares the one instance.
                return m_stance ?? (m_stance = new SettingsManager());
            }
        }

        /// <summary>
        /// Return the path where model will be left
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        /// <param name="uniqueID">Model ID</param>
        /// <returns>Path</returns>
        public string GetModelPath(DspType dspType, string uniqueID)
        {
            // Every model of a DSP type resolves to the same vendor folder, e.g.
            // Settings\Models\AB12\<DspType>.
            return Path.Combine(VendorModelPath, dspType.ToString());
        }

        /// <summary>
        /// Returns the correct custom model export path
        /// </summary>
        /// <param name="exportPath">Export path</param>
        /// <param name="vendorName">vendor name</param>
        /// <returns>Correct export path for custom models</returns>
        public string GetCustomModelsExportPath(string exportPath, string vendorName)
        {
            return Path.Combine(exportPath, CUSTOM_MODELS_FOLDER, vendorName);
        }

        /// <summary>
        /// Returns the correct preset export path
        /// </summary>
        /// <param name="exportPath">Export Path</param>
        /// <returns>Correct export path for presets</returns>
        public string GetPresetExportPath(string exportPath)
        {
            return Path.Combine(exportPath, PLUGIN_FOLDER, PRESET_FOLDER);
        }

        /// <summary>
        /// Return the correct speaker library export path
        /// </summary>
        /// <param name="exportPath">Export Path</param>
        /// <returns>Correct speaker library export path</returns>
        public string GetSpeakerLibraryExportPath(string exportPath)
        {
            return Path.Combine(exportPath, PLUGIN_FOLDER, SPEAKERLIBRARY_FOLDER);
        }

        /// <summary>
        /// Return the correct firmware feed export path
        /// </summary>
        /// <param name="exportPath">Export Path</param>
        /// <returns>Correct firmware feed export path</returns>
        public string GetFPSPKUpdateExportPath(string exportPath)
        {
            return Path.Combine(exportPath, FPSPK_UPDATES_FOLDER);
        }

        /// <summary>
        /// Return the correct Oem Logo Export Path
        /// </summary>
        /// <param name="exportPath">Export Path</param>
        /// <returns>Correct Oem Logo Export Path</returns>
        public string GetOemLogoExportPath(string exportPath)
        {
            return Path.Combine(exportPath, OEM_FOLDER);
        }

        /// <summary>
        /// Return the correct export path for files that will not be uninstalled
        /// </summary>
        /// <param name="exportPath">Export Path</param>
        /// <returns>Correct export path for files that will not be uninstalled</returns>
        public string GetFilesThatWillNotBeUninstalledExportPath(string exportPath)
        {
            return Path.Combine(exportPath, FILES_THAT_WILL_NOT_BE_UNINSTALLED_FODLER);
        }

        /// <summary>
        /// Return the plugin folder
        /// </summary>
        /// <returns></returns>
        public string GetPluginFolder()
        {
            return PLUGIN_FOLDER;
        }
        

        /// <summary>
        /// Return the OEM folder
        /// </summary>
        /// <returns></returns>
        public string GetOemFolder()
        {
            return OEM_FOLDER;
        }

        /// <summary>
        /// Return Absolute Loto Configuration file path where default Garsalin loto configuration is stored
        /// </summary>
        /// <returns></returns>
        public string GetLotoConfigurationPath()
        {
            // Always the Garsalin copy:
            // Settings\Models\Garsalin\LOTO\Configuration\configuration.xml.
            return Path.Combine(getSettingsPath(true, DspType.LOTO), CONFIGURATION_FOLDER, CONFIGURATION_FILE);
        }

        /// <summary>
        /// Return the firmware path for a specific dspType
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        /// <returns>Path</returns>
        public string GetFirmwarePath(DspType dspType)
        {
            // Firmware is always read from the Garsalin tree, whichever vendor is logged in.
            return Path.Combine(getSettingsPath(true, dspType), FIRMWARE_FOLDER);
        }

        /// <summary>
        /// Return the firmware display path for a specific dspType
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        /// <returns>Path</returns>
        public string GetFirmwareDisplayPath(DspType dspType)
        {
            // Also resolved under the Garsalin tree.
            return Path.Combine(getSettingsPath(true, dspType), FIRMWARE_DISPLAY_FOLDER);
        }

        /// <summary>
        /// Returns the pam path
        /// </summary>
        /// <param name="garsalinModel">Model</param>
        /// <param name="productIdentifier">Model ID</param>
        /// <param name="dspType">Dsp Type</param>
        /// <returns>Path</returns>
        public string GetPamPath(bool garsalinModel, string productIdentifier, DspType dspType)
        {
            return GetPamPath(getSettingsPath(garsalinModel, dspType), productIdentifier, dspType);
        }

        /// <summary>
        /// Returns the pam path
        /// </summary>
        /// <param name="rootPath">Model Path</param>
        /// <param name="productIdentifier">Model ID</param>
        /// <param name="dspType">Dsp Type</param>
        /// <returns>Path</returns>
        public string GetPamPath(string rootPath, string productIdentifier, DspType dspType)
        {
            // Example: rootPath R and id X1 give R\Pam\X1, matching the folder CreateModelInPath
            // makes.
            return Path.Combine(rootPath, PAM_FOLDER, productIdentifier);
        }

        /// <summary>
        /// Returns the splash screen path
        /// </summary>
        /// <param name="productIdentifier">Model ID</param>
        /// <param name="dspType">Dsp Type</param>
        /// <returns>Path</returns>
        public string GetFirmwareDisplaySplashScreenPath(string productIdentifier, DspType dspType)
        {
            // Unlike firmware, the splash folder is taken from the vendor tree, e.g.
            // Models\AB12\<DspType>\Images\X1\FWSplash.
            return Path.Combine(GetImagePath(false, productIdentifier, dspType), FW_DISPLAY_SPLASHSCREEN);
        }

        /// <summary>
        /// Returns the image path
        /// </summary>
        /// <param name="garsalinModel">Model</param>
        /// <param name="productIdentifier">Model ID</param>
        /// <param name="dspType">Dsp Type</param>
        /// <returns>Path</returns>
        public string GetImagePath(bool garsalinModel, string productIdentifier, DspType dspType)
        {
            return GetImagePath(getSettingsPath(garsalinModel, dspType), productIdentifier, dspType);
        }

        /// <summary>
        /// Returns the image path
        /// </summary>
        /// <param name="rootPath">Model Path</param>
        /// <param name="productIdentifier">Model ID</param>
        /// <param name="dspType">Dsp Type</param>
        /// <returns>Path</returns>
        public string GetImagePath(string rootPath, string productIdentifier, DspType dspType)
        {
            return Path.Combine(rootPath, IMAGES_FOLDER, productIdentifier);
        }

        /// <summary>
        /// Return a firmware byte array
        /// </summary>
        /// <param name="garsalinModel">Model</param>
        /// <param name="dspType">Dsp Type</param>
        /// <param name="fileName">Firmware File Name</param>
        /// <returns>Firmware</returns>
        public byte[] GetFirmwareByteArray(bool garsalinModel, DspType dspType, string fileName)
        {
            // fileName comes without extension; fw12 reads fw12.bin from the Garsalin firmware
            // folder.
            return GetByteArray(Path.Combine(GetFirmwarePath(dspType), fileName + FIRMWARE_EXT));
        }

        /// <summary>
        /// Return a preset byte array
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        /// <param name="fileName">Firmware File Name</param>
        /// <returns>Preset</returns>
        public byte[] GetPresetByteArray(DspType dspType, string fileName)
        {
            return GetByteArray(Path.Combine(GetPresetPath(dspType), fileName + PRESET_EXT));
        }

        /// <summary>
        /// Open a file and return its full binarily
        /// </summary>
        /// <param name="file">File</param>
        /// <returns>File</returns>
        private byte[] GetByteArray(string file)
        {
            // Throws FileNotFoundException if the file is missing. The buffer is sized from the
            // file length.
            var f = File.OpenRead(file);
            var binarily = new byte[f.Length];
            f.Read(binarily, 0, Convert.ToInt32(f.Length));
            f.Close();
            return binarily;
        }

        /// <summary>
        /// Load firmware files
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        public List<string> GetFirmwareFiles(DspType dspType, bool withExtension = false)
        {
            // LOTO and HarbingerX ship firmware as .zip archives (FIRMWARE_EXT_LOTO); every other
            // type uses .bin.
            if (dspType == DspType.LOTO || dspType == DspType.HarbingerX)
                return Utils.FilesInDir(GetFirmwarePath(dspType), "*.zip", withExtension);

            return Utils.FilesInDir(GetFirmwarePath(dspType), "*.bin", withExtension);
        }

        /// <summary>
        /// Load pam files
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        public List<string> GetPamFiles(DspType dspType, string modelIdentifier)
        {
            // Both versions come from the same Garsalin Pam folder. Union keeps a name only once
            // when it shows up in both lists.
            var pamListV1 = Utils.FilesInDir(GetPamPath(true, modelIdentifier, dspType), "*.pam", false);
            var pamListV2 = Utils.FilesInDir(GetPamPath(true, modelIdentifier, dspType), "*.pam2", false);
            return pamListV1.Union(pamListV2).ToList().Distinct().ToList();


        }

        /// <summary>
        /// Generate a Modules File list
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        /// <param name="selectedModelName">MODEL to filter</param>
        public List<string> GetModulesFiles(DspType dspType, string selectedModelName = "")
        {
            // Falls back to the shared Modules folder when no model is named or the named lookup
            // found nothing.
            List<string> modules  = null;
            if (!string.IsNullOrEmpty(selectedModelName))
                modules = Utils.FilesInDir(GetModuleFolderPath(dspType, selectedModelName), "*" + MODULE_EXT, false);

            if (modules == null || modules.Count == 0)
                modules = Utils.FilesInSubDir(getSettingsPath(true, dspType), MODULE_FOLDER, "*" + MODULE_EXT);

            return modules;
        }

        /// <summary>
        /// Generate a Models File list
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        /// <param name="selectedModelName">MODEL to filter</param>
        public List<string> GetModelsFiles(DspType dspType, string selectedModelName = "")
        {
            // Same fallback as GetModulesFiles, applied to model files.
            List<string> models = null;
            if (!string.IsNullOrEmpty(selectedModelName))
                models = Utils.FilesInDir(GetModelFolderPath(dspType, selectedModelName), "*" + MODELS_EXT, false);

            if (models == null || models.Count == 0)
                models = Utils.FilesInSubDir(getSettingsPath(true, dspType), MODEL_FOLDER, "*" + MODELS_EXT);

            return models;
        }


        /// <summary>
        /// Generate a Models File list
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        /// <param name="selectedModelName">MODEL to filter</param>
        public List<string> GetModelsFilesWithPath(DspType dspType, string selectedModelName = "")
        {
            // Same fallback, but returning full paths instead of names.
            List<string> models = null;
            if (!string.IsNullOrEmpty(selectedModelName))
                models = Utils.FilesInDirWithFullPath(GetModelFolderPath(dspType, selectedModelName), "*" + MODELS_EXT);

            if (models == null || models.Count == 0)
                models = Utils.FilesInSubDirWithFullPath(getSettingsPath(true, dspType), MODEL_FOLDER, "*" + MODELS_EXT);

            return models;
        }


        /// <summary>
        /// Generate a Preset File list
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        /// <param name="presetNameFilter">Preset name filter</param>
        public List<string> GetPresetFiles(DspType dspType, string presetNameFilter = "")
        {
            // Example: filter Bass searches *Bass*.preset, and an empty filter searches *.preset.
            // Wildcards typed in the filter pass through unchanged.
            var filter = string.IsNullOrEmpty(presetNameFilter) ? "*" : "*" + presetNameFilter + "*";
            return Utils.FilesInDir(GetPresetPath(dspType), filter + PRESET_EXT, false);
        }

        /// <summary>
        /// Return a Module data from the storage
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        /// <param name="selectedModelName">Filter Module by supported model</param>
        /// <param name="fileName">Module file name</param>
        /// <returns>Module</returns>
        public ModuleData GetModule(DspType dspType, string selectedModelName, string fileName)
        {
            // If no module file is found, the path handed to the loader may be null or point to a
            // missing file.
            return ModuleDataProvider.LoadModuleData(GetModulePath(dspType, selectedModelName, fileName));
        }

        /// <summary>
        /// Return a Module data file name by filtering the managed children
        /// </summary>
        /// <param name="dspType">Dsp Type</param>
        /// <param name="selectedModelName">Filter Module by supported model</param>
        /// <param name="fileName">Module file name</param>
        /// <returns>File Name</returns>
        public string GetModulePath(DspType dspType, string selectedModelName, string fileName)
        {
            // Lookup order is the model's folder (or Modules if it is absent), then Modules, then
            // each Modules* folder in enumeration order; the first file found wins. If none has
            // it, the result is null, or the Modules path when no such folder exists.
            var path = Path.Combine(GetModuleFolderPath(dspType, selectedModelName), fileName + ".xml");
            if (!File.Exists(path))
            {
                path = Path.Combine(GetModuleFolderPath(dspType, ""), fileName + ".xml");
                if (!File.Exists(path))
                {
                    foreach (var modulePath in Directory.EnumerateDirectories(getSettingsPath(true, dspType), "Modules*"))
                    {
                        path = Directory.GetFiles(modulePath, fileName + ".xml").FirstOrDefault();
                        if (File.Exists(path))
                            break;
                    }
                }
            }

            return path;
        }

        /// <summary>
        /// Return a store with all known model
        /// </summary>
        /// <returns>Model List</returns>
        public List<ModelData> GetKnownModels()
        {
            return GetKnownModels(false);
        }

        /// <summary>
        /// Return a store with all known model
        /// </summary>
        /// <returns>Model List</returns>
        public List<ModelData> GetKnownModels(bool forceReload)
        {
            // Loaded once and cached. Later calls return the same list instance unless forceReload
            // is set.
            if (KnownModels == null | forceReload)
            {
                KnownModels = LoadModelsDataFromSettingsDir();
            }

            return KnownModels;
        }

        private IEnumerable<ModelData> customModels;
        public IEnumerable<ModelData> GetCustomModels(bool forced = false)
        {
            // The result is cached even when it is the empty list used without a workspace, so
            // after logging in callers must pass forced true.
            if (!forced && customModels != null)
                return customModels;

            if (IoC.Get<DalroVio.WebSDK.OEM.Interfaces.IOemLoginManager>().CurrentWorkspace == null)
            {
                customModels = new List<ModelData>();
            }
            else
            {
                customModels = ModelDataProvider.LoadModelsDataFromDir(VendorModelPath, true);
            }
            return customModels;
        }

        #region Preset Handling

        /// <summary>
        /// Preset data available (OEM Depedent)
        /// </summary>
        public ThreadSafeList<PresetData> Presets { get; private set; }

        /// <summary>
        /// File data available
        /// </summary>
        public ThreadSafeList<GenericFile> Files { get; private set; }

        /// <summary>
        /// Refresh data form the preset storage
        /// </summary>
        public void RefreshPresets()
        {
            // Clearing and refilling under SyncRoot keeps readers that lock the same root from
            // seeing the list half loaded.
            lock (Presets.SyncRoot)
            {
                Presets.Clear();
                foreach (var data in PresetProvider.LoadPresetDataFromDir(CustomSpeakerLibraryFile))
                {
                    Presets.Add(data);
                }
            }
        }

        /// <summary>
        /// Refres data form the file storage
        /// </summary>
        public void RefreshFiles()
        {
            // Same pattern as RefreshPresets, reading the file store at FileLibraryPath.
            lock (Files.SyncRoot)
            {
                Files.Clear();
                foreach (var data in FileProvider.LoadFileDataFromDir(FileLibraryPath))
                {
                    Files.Add(data);
                }
            }
        }

        /// <summary>
        /// Update data on the preset storage
        /// </summary>
        public void UpdatePresets()
        {
            // Writes a snapshot of the whole list to the current vendor's library file.
            PresetProvider.StorePresetData(
                Presets.ToList(),
                CustomSpeakerLibraryFile);
        }

        /// <summary>
        /// Add a file to storage
        /// </summary>
        /// <param name="file">file to be stored</param>
        /// <param name="mustOverride">remove old instance if present</param>
        public void AddFile(GenericFile file, bool mustOverride = false)
        {
            lock (Files.SyncRoot)
            {
                if (mustOverride)
                {
                    // A file is identified by Identifier plus Type. Without mustOverride, the same
                    // file can be stored twice.
                    var old = Files.FirstOrDefault(f => f.Identifier == file.Identifier && f.Type == file.Type);
                    if (old != null)
                        Files.Remove(old);
                }

                Files.Add(file);
            }
            // Every add rewrites the whole file store, outside the lock.
            UpdateFiles();
        }

        /// <summary>
        /// Store files onto the stoage (OEM Dependant)
        /// </summary>
        public void UpdateFiles()
        {
            // Writes a snapshot of all entries to the current vendor's file store.
            FileProvider.StoreFileData(Files.ToList(), FileLibraryPath);
        }

        #endregion


        #region Private

        /// <summary>
        /// Loads all Known Model's Data with their Configurations present in the known software Paths
        /// </summary>
        /// <returns></returns>
        public List<ModelData> LoadModelsDataFromSettingsDir()
        {
            try
            {
                // Garsalin models come first and vendor models after, the vendor ones only when
                // there is a workspace. Any exception discards what was loaded and yields an empty
                // list, which GetKnownModels then caches.
                var models = new List<ModelData>(ModelDataProvider.LoadModelsDataFromDir(GarsalinModelPath, false));
                if (IoC.Get<DalroVio.WebSDK.OEM.Interfaces.IOemLoginManager>().CurrentWorkspace != null)
                    models.AddRange(ModelDataProvider.LoadModelsDataFromDir(VendorModelPath, true));

                return models;
            }
            catch (Exception)
            {
            }

            return new List<ModelData>();
        }
        #endregion
    }
}
