using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using System.IO;
using DalroVio.ArmoniaProMan.Common.Settings;
using DalroVio.Compressing.SevenZip;
using DalroVio.WebSDK.OEM;
using DalroVio.WebSDK.OEM.Enums;
using DalroVio.WebSDK.OEM.Interfaces;
using DalroVio.WebSDK.OEM.Models;
using Newtonsoft.Json;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.Versioning;
using DalroVio.Xml.Serialization;
using File = System.IO.File;
using Directory = System.IO.Directory;
using Path = System.IO.Path;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// Identifies a model inside ArmoniaPro. Each model amplifier is identified by its DspType, that refers to the internal Loto or Mezzo
    /// DSP Board. Some properties of this class are serialized by ArmoniaPro into a proprietare "amplifier.plf" file when a system is saved locally
    /// or uploaded to Cloud. This is used to identify what kind of amplifiers compose an installation
    /// </summary>
    [XmlInclude(typeof(PamLotoSlot))]
    [XmlInclude(typeof(ASPKLotoSlot))]
    [XmlInclude(typeof(SnapLotoSlot))]
    public class ModelData : BaseSynchonizableFile
    {
        /// <summary>
        /// The model name ("AMP-1250")
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The model category ("Complete/Mono/Standalone") eg.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// The unique Id of the model
        /// </summary>
        public string UniqueId { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// How many module can be upgraded (it is this amp capable of module configuration?)
        /// </summary>
        public int ModulesCount { get; set; }

        /// <summary>
        /// The family of the amplifier. This family would be something like "Ramsi","Mezzo, or "Lotos"
        /// </summary>
        public string Family { get; set; }

        /// <summary>
        /// Backing field for DSPType; writing it directly skips the preset list reset done by the
        /// setter.
        /// </summary>
        private DspType m_DspType;

        /// <summary>
        /// The DSP type of the amplifier. This refers the internal DSP that this amp uses.
        /// A DspType.Loto based amplifier uses Loto board (special boards for Lotos amplifiers that cannot be exchanged with normal RAMSI boards)
        /// A DspTupe.Mezzo based amplifier uses Mezzo board (intracompatible with RAMSI boards)
        /// </summary>
        public DspType DSPType
        {
            get { return m_DspType; }
            set
            {
                m_DspType = value;
                switch (value)
                {
                    // Setting the DSP type always replaces the preset list with a new empty one,
                    // so assign DSPType before filling EEPromPresetsList or the presets are lost.
                    // The numbers are only initial capacities, not limits.
                    case DspType.Panther:
                        EEPromPresetsList = new List<EEPromPreset>(10);
                        break;
                    case DspType.PantherTTM:
                    case DspType.PantherQSys:
                        EEPromPresetsList = new List<EEPromPreset>();
                        break;
                    default:
                        EEPromPresetsList = new List<EEPromPreset>(4);
                        break;
                }
            }
        }

        /// <summary>
        /// Manually set by ArmoniaPro to differentiate similar models from other manufacturers
        /// </summary>
        public string Resources { get; set; }

        /// <summary>
        /// The picture that will be showed by Armonia Pro eg.
        /// </summary>
        public ModelImage Image { get; set; }

        /// <summary>
        /// With what model this model is based
        /// </summary>
        public string BasedOn { get; set; }

        /// <summary>
        /// The Pam name to load when this model is added
        /// </summary>
        public string DefaultPam { get; set; }

        /// <summary>
        /// Indicates if this amplifier is fully compatible with GarsaLin mdels for automation purpose, so that
        /// U10K4 and U20Panther can be used to get the status of the amplifier showing it to the user
        /// </summary>
        public bool GarsalinManufacturerCompatibility { get; set; }

        /// <summary>
        /// Eeprom presets of this amplifier
        /// </summary>
        public List<EEPromPreset> EEPromPresetsList { get; set; }

        public string LockingPassword { get; set; }

        public bool IsCustom { get; set; }

        /// <summary>
        /// Set to true on each ModuleInofo to force the software to setup a firmware paramater for each module when
        /// loading this model
        /// </summary>
        public bool SetFirmwareForEachModule { get; set; }

        /// <summary>
        /// If true, search the firmware for this model in the public firmware feed of the logged user OemDescription
        /// </summary>
        public bool CustomFirmwareFeed { get; set; }

        [XmlIgnore]
        public string FileName { get; set; }

        public DateTime LastModified { get; set; }

        public List<string> Modules { get; set; }

        #region BaseSynchoniazableFile implentation

        /// <summary>
        /// The cloud identity is UniqueId, so two models sharing a UniqueId map to the same remote
        /// file.
        /// </summary>
        public override string Identifier => UniqueId;

        public override bool IsDeleted { get; set; }

        public override bool IsModified { get; set; }

        /// <summary>
        /// The cloud type joins the file type and DSP type with a bar, so the same UniqueId under
        /// two DSP types gives two distinct cloud types.
        /// </summary>
        public override string Type => $"{FileType.AmplifierModel}|{DSPType}";

        public override DalroVio.WebSDK.OEM.Models.File RemoteCloudFile { get; set; }

        public override string DesyncDescription => "Custom Model: " + Name;

        /// <summary>
        /// Zip the model folder as stored and uploads it with its index file in Cloud server
        /// </summary>
        /// <returns></returns>
        public override async Task Upload()
        {
            // The stored model folder is only used below to rewrite the index XML; the zip is
            // built from a temporary copy.
            var modelDirectoryPath =
                SettingsManager.Istance.GetModelPath(DSPType, UniqueId);
            var temporanyModelPath = DalroVio.ArmoniaProMan.Common.Utils.GetTemporaryDirectory();

            // The model is rebuilt in a temporary folder and compressed from there, so the stored
            // folder is never changed by packing.
            SettingsManager.Istance.CreateModelInPath(temporanyModelPath, UniqueId);
            SettingsManager.Istance.CopyModelGenericDetailsIn(temporanyModelPath, DSPType, UniqueId);
            SettingsManager.Istance.CopyModelSpecificDetailsIn(temporanyModelPath, DSPType, UniqueId);

            var temporanyZipPath = Path.GetTempFileName();

            // CompressFolder reports failure by returning false; the upload stops before anything
            // is sent.
            if (!SevenZipHelper.CompressFolder(temporanyModelPath, temporanyZipPath, false))
                throw new ApplicationException();

            System.Threading.Thread.Sleep(1000);

            // These entries travel with the upload as metadata; jsondata holds only the fields
            // needed to list the model without downloading the zip.
            var entries = new Dictionary<string, string>
            {
                ["identifier"] = this.UniqueId,
                ["type"] = this.Type,
                // an identified needed to build a real json anonymous type
                ["jsondata"] = Newtonsoft.Json.JsonConvert.SerializeObject(
                    new {
                        Family = this.Family,
                        BasedOn = this.BasedOn,
                        DSPType = this.DSPType,
                        Category=this.Category,
                        Name = this.Name
                    }),
                ["swversion"] = VersionHandler.Version.ToString()
            };
            // The file goes to the company of the current workspace, so a login with a workspace
            // must exist before uploading.
            var remote = await OemClient.Istance.UploadFile(
                IoC.Get<IOemLoginManager>().CurrentWorkspace.CompanyUserRole.BusinessCompany
                    .CompanyId,
                temporanyZipPath, entries);

            // A null result means the upload failed; RemoteCloudFile and IsModified stay unchanged
            // so the model still counts as modified.
            if (remote == null)
                throw new ApplicationException();

            // Temporary files are removed in the background and any error is ignored, so a failed
            // delete never fails the upload.
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    File.Delete(temporanyZipPath);
                    Directory.Delete(temporanyModelPath, true);
                }
                catch {/*Do not log the error this can occur for many reason*/}
            });

            // The local index is rewritten so that the stored copy carries the new RemoteCloudFile
            // and IsModified = false.
            var modelDataXml = Path.Combine(modelDirectoryPath, this.UniqueId + ".xml");

            RemoteCloudFile = remote;
            IsModified = false;
            // The old index is deleted before StoreModelData writes the new one.
            File.Delete(modelDataXml);
            System.Threading.Thread.Sleep(150);
            ModelDataProvider.StoreModelData(this, modelDataXml);
            System.Threading.Thread.Sleep(150);
        }

        /// <summary>
        /// Download a model from Cloud and store it in ModelPath folder as expected by DSPType
        /// </summary>
        /// <param name="remote"></param>
        /// <returns></returns>
        public override async Task Download(DalroVio.WebSDK.OEM.Models.File remote)
        {
            // InnerDownload returns the local path of the downloaded zip; null aborts before any
            // local file is touched.
            var temporanyZipPath = await this.InnerDownload(remote) ??
                                   throw new ArgumentNullException(
                                       $"Path is null on modeldata {remote.Identifier}");

            //if model has been downloaded by Cloud delete the local one
            if (SettingsManager.Istance.GetCustomModels(false).FirstOrDefault((m) => m.UniqueId == remote.Identifier) !=
                null)
                await this.DeleteLocal();

            var newModelPath = SettingsManager.Istance.CreateModelPath(DSPType, remote.Identifier);

            SevenZipHelper.Extract(temporanyZipPath, newModelPath);

            var modelDataPath = Path.Combine(newModelPath, remote.Identifier + ".xml");

            var tmpFile = Path.GetTempFileName();

            // Waits until the extracted index exists; if the archive holds no file named after the
            // identifier this loop never ends.
            while (!File.Exists(modelDataPath))
                System.Threading.Thread.Sleep(150);

            using (var reader = System.Xml.XmlReader.Create(modelDataPath))
            {
                // The serializer is picked from the DSP type so that derived model types keep
                // their own fields.
                var serializer = XmlSerializerCache.Default.GetSerializer(
                    ModelDataProvider.GetModelDataTypeFromDspType(DSPType)) ??
                                 XmlSerializerCache.Default.GetSerializer(
                                     ModelDataProvider.GetModelDataTypeFromDspType(DSPType));
                try
                {
                    // If deserializing fails the error is logged and rethrown, so the extracted
                    // index is not replaced.
                    var deserializedModelData = (ModelData) serializer.Deserialize(reader);

                    // The downloaded copy is marked in sync with the remote file before it is
                    // stored.
                    deserializedModelData.RemoteCloudFile = remote;
                    deserializedModelData.IsModified = false;
                    ModelDataProvider.StoreModelData(deserializedModelData, tmpFile);
                }
                catch (Exception ex)
                {
                    LogManager.WriteError(ex.GetLogMessage());
                    throw;
                }
            }

            // The index is replaced by writing to a temporary file first and then copying it in
            // place, because the reader held the original open while the new content was built.
            await this.DeleteFileWithRetry(modelDataPath);
            System.Threading.Thread.Sleep(150);
            File.Copy(tmpFile, modelDataPath);
            System.Threading.Thread.Sleep(150);
            File.Delete(tmpFile);
            System.Threading.Thread.Sleep(150);

            try
            {
                File.Delete(temporanyZipPath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes the model data folder from Settings with all Model assets (image and pam files)
        /// </summary>
        /// <returns></returns>
        public override async Task DeleteLocal()
        {
            // Every error is logged and swallowed, so a failed delete leaves files behind without
            // notifying the caller.
            try
            {
                var modelPath = SettingsManager.Istance.GetModelPath(DSPType, UniqueId) ??
                                throw new ArgumentException(
                                    $"Model path is null for DSPType {this.DSPType} and UniqueId {this.UniqueId}");
                DalroVio.IO.File.TryDelete(Path.Combine(modelPath, UniqueId + ".xml"));

                var imagePath = SettingsManager.Istance.GetImagePath(false, UniqueId, DSPType);

                // A missing Image or Source skips the image file delete.
                if (Image?.Source != null && imagePath != null)
                {

                    var imageFile = Path.Combine(imagePath, Image.Source);

                    if(File.Exists(imageFile))
                        DalroVio.IO.File.TryDelete(imageFile);
                    else
                        LogManager.WriteWarning($"Image was removed manually by the user for UniqueId {this.UniqueId}");
                }
                else
                {
                    LogManager.WriteWarning($"Image is null for UniqueId {this.UniqueId}");
                }

                // The image folder is removed even when the image file itself was missing.
                DalroVio.IO.Directory.TryDelete(imagePath, true);

                var pamPath = SettingsManager.Istance.GetPamPath(false, UniqueId, DSPType);
                
                if(pamPath == null)
                    LogManager.WriteWarning($"PAM Path is for UniqueId {this.UniqueId}");
                else
                {
                    // PAM files are deleted one by one with a short pause before the folder itself
                    // is removed.
                    DirectoryInfo diDelete = new DirectoryInfo(pamPath);
                    var files = diDelete.GetFiles();

                    foreach (var file in files)
                    {
                        file.Delete();
                        await Task.Delay(150);
                    }

                    diDelete.Delete(true);
                }
            }
            catch (Exception e)
            {
                e.LogAsError();
            }
        }

        #endregion
    }

    /// <summary>
    /// Reads and writes model XML files; load errors give an empty result and store errors are
    /// swallowed.
    /// </summary>
    public class ModelDataProvider
    {
        /// <summary>
        /// Store a collection of models data in xml file specified by path
        /// </summary>
        /// <param name="modelData"></param>
        /// <param name="path"></param>
        public static void StoreModelsData(IEnumerable<ModelData> modelData, string path)
        {
            try
            {
                var list = modelData.ToList();
                var ser = XmlSerializerCache.Default.GetSerializer(list.GetType());
                using (var writer = System.Xml.XmlWriter.Create(path))
                {
                    ser.Serialize(writer, list);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns an empty array when the file is missing or unreadable.
        /// </summary>
        public IEnumerable<ModelData> LoadModelsData(string path)
        {
            try
            {
                var ser = XmlSerializerCache.Default.GetSerializer((typeof(ModelData[])));
                using (var writer = System.Xml.XmlReader.Create(path))
                {
                    return (ModelData[])ser.Deserialize(writer);
                }
            }
            catch (Exception)
            {
            }

            return new ModelData[] { };
        }

        /// <summary>
        /// Maps a DSP type to the class used for its XML; any type not listed falls back to the
        /// base ModelData.
        /// </summary>
        public static Type GetModelDataTypeFromDspType(DspType dspType)
        {
            if (dspType == DspType.Loto)
                return typeof(LotoModelData);

            if (dspType == DspType.PantherTTM)
                return typeof(TTMModelData);

            if (dspType == DspType.Mezzo)
                return typeof(MezzoModelData);

            return typeof(ModelData);
        }

        /// <summary>
        /// Change the IsModified property of all ModelData in the specified path
        /// </summary>
        /// <param name="path"></param>
        /// <param name="isModified"></param>
        public static void ChangeIsModifiedToCustomModel(string path, bool isModified)
        {
            // Expects one subfolder per DspType name under path; missing subfolders are skipped
            // and an error skips the rest of that DSP type.
            foreach (var dspType in (DspType[]) System.Enum.GetValues(typeof(DspType)))
            {
                try
                {
                    var modelPath = System.IO.Path.Combine(path, dspType.ToString());

                    if (!System.IO.Directory.Exists(modelPath))
                        continue;

                    var modelPathsDir = System.IO.Directory.GetFiles(modelPath, "*.xml");
                    foreach (var modelStoredIndexPath in modelPathsDir)
                    {
                        var ser = XmlSerializerCache.Default.GetSerializer(GetModelDataTypeFromDspType(dspType));

                        ModelData modelData;
                        using (var reader = System.Xml.XmlReader.Create(modelStoredIndexPath))
                        {
                            modelData = (ModelData) ser.Deserialize(reader);
                            modelData.IsModified = isModified;
                        }

                        // Each file is rewritten in place with only IsModified changed.
                        StoreModelData(modelData, modelStoredIndexPath);
                    }
                }
                catch
                {
                    //some error occured when an SDK is installed, skip processing
                }
            }
        }
        /// <summary>
        /// Load all ModelData from the specified path
        /// path must be a valid model (without YourSDK//Manufacturer// on war)
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static List<ModelData> LoadModelsDataFromDir(string path, bool isCustomPath = false)
        {
            List<ModelData> modelDatas = new List<ModelData>();

            try
            {
                foreach (var dspType in (DspType[]) System.Enum.GetValues(typeof(DspType)))
                {
                    try
                    {
                        var modelPath = System.IO.Path.Combine(path, dspType.ToString());

                        //some error occured when an SDK is installed, skip processing
                        if (!System.IO.Directory.Exists(modelPath))
                            continue;

                        var modelPathsDir = System.IO.Directory.GetFiles(modelPath, "*.xml");
                        foreach (var modelStoredIndexPath in modelPathsDir)
                        {
                            var ser = XmlSerializerCache.Default.GetSerializer(GetModelDataTypeFromDspType(dspType));


                            using (var reader = System.Xml.XmlReader.Create(modelStoredIndexPath))
                            {
                                var deserializedModelData = (ModelData) ser.Deserialize(reader);
                                deserializedModelData.FileName = modelStoredIndexPath;
                                if (isCustomPath)
                                {
                                    // A custom model with no UniqueId gets one from the
                                    // manufacturer code plus the hex hash of its trimmed,
                                    // lower-case name, so the same name always yields the same id.
                                    var uniqueId = IoC.Get<IOemLoginManager>().CurrentWorkspace.OemCompany
                                                       .ManufacturerCodeDisplayed + "_" +
                                                   deserializedModelData.Name.Trim().ToLower().GetOldHashCode()
                                                       .ToString("X");

                                    if (String.IsNullOrEmpty(deserializedModelData.UniqueId))
                                        deserializedModelData.UniqueId = uniqueId;

                                    //Remove Custom Models of other OEMS
                                    if (
                                        !deserializedModelData.UniqueId.StartsWith(
                                            IoC.Get<IOemLoginManager>().CurrentWorkspace.OemCompany
                                                .ManufacturerCodeDisplayed + "_"))
                                        continue;
                                }

                                // Models with no UniqueId take their Name as the id.
                                if (String.IsNullOrEmpty(deserializedModelData.UniqueId))
                                    deserializedModelData.UniqueId = deserializedModelData.Name;
                                modelDatas.Add(deserializedModelData);
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                return modelDatas;
            }
            catch (Exception)
            {
            }

            return new List<ModelData>();
        }

        /// <summary>
        /// Load a model data from the specified path eg. "loto pro/AMP-8004.amp MONO"
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public ModelData LoadModelData(string path)
        {
            try
            {
                var ser = XmlSerializerCache.Default.GetSerializer(typeof(ModelData));
                using (var writer = System.Xml.XmlReader.Create(path))
                {
                    return (ModelData) ser.Deserialize(writer);
                }
            }
            catch (Exception)
            {
            }

            return new ModelData();
        }


        /// <summary>
        /// Store a model data file in specified path eg. "loto pro/AMP-8004.amp MONO"
        /// </summary>
        /// <param name="modelData"></param>
        /// <param name="path"></param>
        public static void StoreModelData(ModelData modelData, string path)
        {
            try
            {
                var ser = XmlSerializerCache.Default.GetSerializer(modelData.GetType());
                using (var writer = System.Xml.XmlWriter.Create(path))
                {
                    ser.Serialize(writer, modelData);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
