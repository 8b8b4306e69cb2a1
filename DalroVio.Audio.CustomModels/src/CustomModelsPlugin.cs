/*
 * Loads custom model definitions from XML files and, for each one, emits at runtime a subclass of
 * an already registered model type whose getters return the values from the definition.
 * OnInitialize fixes the directories to scan, and OnActivate registers the custom interface keys
 * before feeding every parsed definition through AddCustomModel. A definition whose base model is
 * already known is built at once. Otherwise it is queued, and onModelAdded builds it when a model
 * with that id appears. Each built model also gets a derived entity type and an overridden entity
 * factory, plus an optional XAML or image-based resource dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using DalroVio.Audio.CustomModels.Core;
using DalroVio.Audio.CustomModels.Core.Extensions;
using DalroVio.Audio.CustomModels.Core.Interfaces;
using DalroVio.Audio.CustomModels.Helpers;
using DalroVio.Audio.Common.Windows;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.Interfaces;
using DalroVio.PackageManager;
using DalroVio.Plugins;
using DalroVio.Utilities;
using DalroVio.Xml.Serialization;
using DalroVio.Extensions;
using DalroVio.Extensions.IL;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Interfaces;
using DalroVio.Serialization;

namespace DalroVio.Audio.CustomModels
{
    [PluginInformation("E18B0002-F2CB-49b7-80EA-0FEB93242AD7", "Custom models", typeof(CustomEntityModelPlugin), LoadPriority = 70)]
    public class CustomModelsPlugin : WpfCustomEntityModelPlugin, ICustomModelsLoader
    {
        /// <summary>
        /// Each of these keys is mapped to an interface type in OnActivate; a custom interface
        /// entry names one of them in IdKey, and createDerivedEntityModel resolves it through
        /// TryGetInterfaceType.
        /// </summary>
        public const string ADD_INTERFACE_AES_NAME = "Interface_HasAES3";
        public const string ADD_INTERFACE_EXTERNALGAIN_NAME = "Interface_HasExternalGain";
        public const string ADD_INTERFACE_REQUIRE_OEM_CERT_NAME = "Interface_RequireOemCert";
        public const string ADD_INTERFACE_CANCHANGESPEAKERLAYOUT_NAME = "Interface_CanChangeSpeakerLayout";
        public const string ADD_INTERFACE_OVERRIDE_DEFAULT_PRESET_FOLDER_NAME = "Interface_OverrideDefaultPresetFolder";
        public const string ADD_INTERFACE_CANCHANGESPEAKERLAYOUT_ONLYIFMANUFACTURER_NAME = "Interface_CanChangeSpeakerLayoutOnlyIfManufacturer";
        /// <summary>
        /// Fallback name for the factory method, used when the base model type has no non-public
        /// InternalCreateEntity.
        /// </summary>
        private const string CREATE_ENTITY_METHOD_NAME = "CreateEntity";
        private const string GET_CREATE_ENTITY_TYPE_METHOD_NAME = "GetCreateEntityType";
        private const string INTERNAL_CREATE_ENTITY_METHOD_NAME = "InternalCreateEntity";
        /// <summary>
        /// Static, so every plugin instance emits into the same in-memory module, and emitted type
        /// names have to be distinct within it.
        /// </summary>
        private static readonly ModuleBuilder m_moduleBuilder;
        /// <summary>
        /// Type names this instance has already emitted. A name is recorded before emitting starts,
        /// so a failed build still keeps it reserved and a retry with the same TypeName is refused.
        /// </summary>
        private readonly List<string> m_createdTypeNames;
        /// <summary>
        /// Maps a base model type to the entity type its factory produces, so the probing
        /// CreateEntity(null) call runs at most once per model type.
        /// </summary>
        private readonly Dictionary<Type, Type> m_createEntityCache;
        /// <summary>
        /// Definitions whose BasedOn id was not yet registered. While the list is non-empty,
        /// onModelAdded stays subscribed to the model manager.
        /// </summary>
        private readonly List<DeferredModelCreationEntry> m_deferredModelCreationEntries;
        /// <summary>
        /// Every model this plugin has built, including ones that were not handed to the model
        /// manager; exposed through Models.
        /// </summary>
        private readonly List<IEntityModel> m_models;
        private readonly List<ResourceDictionary> m_resources;
        /// <summary>
        /// Filled by initializeDirectoryPath during OnInitialize; LoadModelsInformation reads it,
        /// so initialization must come before activation.
        /// </summary>
        private string[] m_directoriesPaths;
        
        protected IAudioPluginHost Host
        {
            get { return (IAudioPluginHost)base.Host; }
        }

        public override IEnumerable<IEntityModel> Models
        {
            get { return m_models; }
        }

        /// <summary>
        /// The iterator is lazy, so dictionaries added after a caller obtains the sequence still
        /// appear when it is enumerated later.
        /// </summary>
        public override IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                if (m_resources != null)
                {
                    foreach (ResourceDictionary resource in m_resources)
                    {
                        yield return resource;
                    }
                }
            }
        }

        /// <summary>
        /// AssemblyBuilderAccess.Run keeps the emitted types in memory only; nothing is saved to
        /// disk.
        /// </summary>
        static CustomModelsPlugin()
        {
            AssemblyName asmName = new AssemblyName("DerivedModelsAssembly");
            AssemblyBuilder asmBuilder = AssemblyBuilder.DefineDynamicAssembly(asmName, AssemblyBuilderAccess.Run);
            m_moduleBuilder = asmBuilder.DefineDynamicModule("DerivedModelsModule");
        }

        /// <summary>
        /// Registers the install action and sets this instance as its static loader. It also
        /// registers NotRemoteableModel as a custom-model base, so definitions can use its id in
        /// BasedOn without it being a regular model.
        /// </summary>
        protected CustomModelsPlugin(IEntityModelPluginHost host)
            : base(host)
        {
            m_createdTypeNames = new List<string>();
            m_models = new List<IEntityModel>();
            m_resources = new List<ResourceDictionary>();
            m_deferredModelCreationEntries = new List<DeferredModelCreationEntry>();
            m_createEntityCache = new Dictionary<Type, Type>();

            InstallActionManager.Instance.RegisterAction<LoadCustomModelAction>();
            LoadCustomModelAction.Loader = this;

            Host.AudioSystem.ModelManager.AddAsCustomModelBaseOnly(new NotRemoteableModel());
        }

        /// <summary>
        /// Subscribed to both ModelAdded and CustomModelBaseAdded while the queue is non-empty.
        /// Building a queued model with deferred true adds it to the manager, which re-enters this
        /// handler and lets chains resolve. Example: queue [A based on X, B based on A]; when X is
        /// added, A is built, the nested call builds B and empties the queue, and the outer loop
        /// then exits.
        /// </summary>
        private void onModelAdded(object sender, EntityModelAddedEventArgs args)
        {
            // The walk goes backwards so that RemoveAt does not shift entries that have not been
            // visited yet.
            for (int x = m_deferredModelCreationEntries.Count - 1; x >= 0; x--)
            {
                DeferredModelCreationEntry entry = m_deferredModelCreationEntries[x];

                if (entry.Info.BasedOn.Equals(args.Model.UniqueId))
                {
                    m_deferredModelCreationEntries.RemoveAt(x);
                    createDerivedEntityModel(entry.Info, args.Model, true, entry.BasePath);

                    LogManager.WriteTrace($"The model '{entry.Info.UniqueId}' based on '{entry.Info.BasedOn}' has been loaded");

                    // Adding the model can run this handler again and change the queue, so the
                    // walk starts over from the current end.
                    x = m_deferredModelCreationEntries.Count;
                }
            }

            // Once nothing is waiting, the handler detaches from both events. AddCustomModel
            // subscribes again when the queue next goes from empty to one entry.
            if (m_deferredModelCreationEntries.Count == 0)
            {
                Host.AudioSystem.ModelManager.ModelAdded -= onModelAdded;
                Host.AudioSystem.ModelManager.CustomModelBaseAdded -= onModelAdded;
            }
        }

        /// <summary>
        /// Emits an otherwise empty public subclass of the entity type, named TypeName plus
        /// "_Entity", with constructors from ILHelper. A non-entity base throws before the try
        /// block; an emit failure is logged and returns null, which makes
        /// overrideCreateEntityMethod throw.
        /// </summary>
        private Type createDerivedEntity(CustomModelInfo modelInformation, Type baseType)
        {
            if (!typeof(IEntity).IsAssignableFrom(baseType))
            {
                throw new ArgumentException("Error: Cannot create Entity from type " + baseType);
            }

            try
            {
                TypeBuilder typeBuilder = m_moduleBuilder.DefineType(
                        modelInformation.TypeName + "_Entity",
                        TypeAttributes.Public |
                        TypeAttributes.AutoClass |
                        TypeAttributes.BeforeFieldInit,
                        baseType);

                ILHelper.CreateConstructor(typeBuilder, baseType);

                return typeBuilder.CreateType();
            }
            catch (Exception exception)
            {
                LogManager.WriteError("Unable to create entity for model '" + modelInformation.Name + "' (" + modelInformation.UniqueId + ") based on '" + modelInformation.BasedOn + "'" + Environment.NewLine + exception.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns true when the final id is already registered (only a warning is logged) or when
        /// the build succeeds. It returns false for a duplicate TypeName or any failure while
        /// emitting. With deferred or ActivationProcessed set, the model and its resources go live
        /// at once; otherwise they are only kept for Models and Resources.
        /// </summary>
        private bool createDerivedEntityModel(CustomModelInfo modelInformation, IEntityModel baseModel, bool deferred, string basePath)
        {
            string customModelId = modelInformation.GetFinalUniqueId();
            Type modelType = baseModel.GetType();

            if (Host.AudioSystem.ModelManager.ContainsModel(customModelId))
            {
                LogManager.WriteWarning($"The identifier '{modelInformation.UniqueId}' is already assigned to an existing model");
                return true;
            }

            if (m_createdTypeNames.Contains(modelInformation.TypeName))
            {
                LogManager.WriteError($"Custom models with type name '{modelInformation.TypeName}' already exists");
                return false;
            }
            else
            {
                m_createdTypeNames.Add(modelInformation.TypeName);
            }

            IEntityModel model;
            Type customModelType;
            try
            {
                TypeBuilder typeBuilder = m_moduleBuilder.DefineType(
                        modelInformation.TypeName,
                        TypeAttributes.Public |
                        TypeAttributes.AutoClass |
                        TypeAttributes.BeforeFieldInit,
                        modelType);

                ILHelper.CreateConstructor(typeBuilder, modelType);

                
                // Only an integer string overrides the base ordering: "12" gives 12, while "abc"
                // or an empty value leaves the base SortingIndex.
                if (int.TryParse(modelInformation.SortingIndex, out int index))
                {
                    typeBuilder.OverrideGetProperty(modelType, nameof(IEntityModel.SortingIndex), index);
                }

                // OriginalModelId returns the UniqueId as written in the definition, while the
                // UniqueId getter below returns GetFinalUniqueId.
                typeBuilder.CreateProperty<string>(nameof(IProvideOriginalModelId.OriginalModelId), methodBuilder => methodBuilder.EmitReturnValue(modelInformation.UniqueId));
                typeBuilder.AddInterfaceImplementation(typeof(IProvideOriginalModelId));

                typeBuilder.CreateProperty<string>(nameof(IProvideBaseModelId.BaseModelId), methodBuilder => methodBuilder.EmitReturnValue(modelInformation.BasedOn));
                typeBuilder.AddInterfaceImplementation(typeof(IProvideBaseModelId));
                
                typeBuilder.OverrideGetProperty(modelType, nameof(IEntityModel.UniqueId), customModelId);
                typeBuilder.OverrideGetProperty(modelType, nameof(IEntityModel.Name), modelInformation.Name);
                // ShortName is given the full Name as well.
                typeBuilder.OverrideGetProperty(modelType, nameof(IEntityModel.ShortName), modelInformation.Name);

                // A null, empty or whitespace-only description keeps the base model's Description.
                string value = modelInformation.Description?.Trim();
                if (value != null && value != string.Empty)
                {
                    typeBuilder.OverrideGetProperty(modelType, nameof(IEntityModel.Description), value);
                }

                if (!string.IsNullOrEmpty(modelInformation.Manufacturer))
                {
                    typeBuilder.OverrideGetProperty(modelType, nameof(IEntityModel.Manufacturer), modelInformation.Manufacturer);
                }

                // The device family manufacturer is chosen from ManufacturerId, then Manufacturer,
                // then the final model id. A lone "-" means empty. Emptiness is checked before
                // Trim, so a ManufacturerId of only spaces still wins and becomes "".
                if (modelInformation.DeviceFamily != null)
                {
                    string manufacturer;
                    if (!string.IsNullOrEmpty(modelInformation.ManufacturerId))
                    {
                        manufacturer = modelInformation.ManufacturerId.Trim();
                    }
                    else if (!string.IsNullOrEmpty(modelInformation.Manufacturer))
                    {
                        manufacturer = modelInformation.Manufacturer.Trim();
                    }
                    else
                    {
                        manufacturer = customModelId;
                    }

                    if (manufacturer == "-")
                    {
                        manufacturer = "";
                    }

                    typeBuilder.OverrideGetDeviceFamily(modelType, modelInformation.DeviceFamily, manufacturer);
                }

                if (!string.IsNullOrEmpty(modelInformation.Category))
                {
                    typeBuilder.OverrideGetProperty(modelType, nameof(IEntityModel.Category), modelInformation.Category);
                }

                // Override the CreateEntity method
                overrideCreateEntityMethod(modelInformation, typeBuilder, baseModel);

                // Applies only when the base model type implements IProvideFirmwareModelId.
                // CustomFirmwareId takes precedence over ManufacturerId. For example, "x1" is
                // passed upper-cased as the suffix "_X1", to be combined with the base
                // FirmwareModelIdentifier.
                if (modelInformation.UseCustomFirmwareFeed)
                {
                    if (modelType.GetInterfaces().Contains(typeof(IProvideFirmwareModelId)))
                    {
                        string manufacturerid;
                        if (!string.IsNullOrEmpty(modelInformation.CustomFirmwareId))
                        {
                            manufacturerid = modelInformation.CustomFirmwareId;
                        }
                        else if (!string.IsNullOrEmpty(modelInformation.ManufacturerId))
                        {
                            manufacturerid = modelInformation.ManufacturerId;
                        }
                        else
                        {
                            manufacturerid = string.Empty;
                        }

                        if (!string.IsNullOrEmpty(manufacturerid))
                        {
                            typeBuilder.OverrideGetPropertyConcatBase(modelType, "FirmwareModelIdentifier", "_" + manufacturerid.ToUpper());
                        }
                    }
                }

                // bool.TryParse accepts "true" or "False" in any letter case; any other text is
                // ignored. The override is emitted only when the base model implements
                // IRackableEntityModel.
                if (modelInformation.Image?.IsRackable != null)
                {
                    string isRackableString = modelInformation.Image.IsRackable.Trim();
                    if (isRackableString != string.Empty)
                    {
                        if (bool.TryParse(isRackableString, out bool isRackable))
                        {
                            if (modelType.GetInterfaces().Contains(typeof(IRackableEntityModel)))
                            {
                                typeBuilder.OverrideGetProperty(modelType, nameof(IRackableEntityModel.IsRackable), isRackable);
                            }
                        }
                    }
                }

                if (modelInformation.CustomProperties != null)
                {
                    // Entries with blank names are skipped; each remaining one overrides a getter
                    // of that name on the base type with its value.
                    foreach (PropertyInfo customProperty in modelInformation.CustomProperties.Where(x => !string.IsNullOrWhiteSpace(x.Name)))
                    {
                        typeBuilder.OverrideGetProperty(modelType, customProperty.Name, customProperty.Value);
                    }
                }

                if (modelInformation.CustomInterfaces != null)
                {
                    foreach (InterfaceInfo customInterface in modelInformation.CustomInterfaces.Where(x => !string.IsNullOrWhiteSpace(x.IdKey)))
                    {
                        // Unknown keys are only logged. An interface the builder already lists is
                        // skipped, so its properties are not emitted twice.
                        if (Host.AudioSystem.ModelManager.TryGetInterfaceType(customInterface.IdKey, out Type interfaceType))
                        {
                            if (!typeBuilder.GetInterfaces().Contains(interfaceType))
                            {
                                if (customInterface.Properties != null)
                                {
                                    foreach (PropertyInfo interfaceProperty in customInterface.Properties)
                                    {
                                        // Each listed property becomes an explicit implementation
                                        // of the resolved interface.
                                        typeBuilder.CreateExplicitGetProperty(interfaceProperty.Name, interfaceProperty.Value, interfaceType);
                                    }
                                }

                                typeBuilder.AddInterfaceImplementation(interfaceType);
                            }
                        }
                        else
                        {
                            LogManager.WriteWarning($"Interface id {customInterface.IdKey} not found");
                        }
                    }
                }

                // Up to here everything is declared on the builder; CreateType finalizes the type,
                // and the parameterless constructor then makes the single model instance.
                customModelType = typeBuilder.CreateType();

                model = (IEntityModel)Activator.CreateInstance(customModelType);

                // Reading DeviceFamily runs the overridden getter inside this try, so its
                // exceptions are logged here and the method returns false.
                _ = model.DeviceFamily;
            }
            catch (Exception exception)
            {
                LogManager.WriteError(exception.GetLogMessage($"Unable to create model '{modelInformation.Name}' ({modelInformation.UniqueId}) based on '{modelInformation.BasedOn}'"));
                return false;
            }

            //Resources 
            ResourceDictionary resDic = null;
            // A Resources path takes precedence; when it is set, the image settings below are not
            // used. A relative path is resolved against basePath, the folder of the source XML,
            // and a missing file is skipped without a message.
            if (!string.IsNullOrEmpty(modelInformation.Resources))
            {
                string xamlPath = DalroVio.IO.Path.NormalizeSeparators(modelInformation.Resources);
                if (!Path.IsPathRooted(xamlPath))
                {
                    xamlPath = Path.Combine(basePath, xamlPath);
                }

                if (File.Exists(xamlPath))
                {
                    try
                    {
                        resDic = ResourcesHelper.LoadResourceDictionary(xamlPath);
                        if (resDic != null)
                        {
                            m_resources.Add(resDic);

                            // The same rule as for the model itself: the dictionary is merged into
                            // the application resources only when building late; otherwise it
                            // stays in m_resources.
                            if (deferred || ActivationProcessed)
                            {
                                Application.Current?.Resources.MergedDictionaries.Add(resDic);
                            }
                        }
                        else
                        {
                            LogManager.WriteWarning($"The file located at {modelInformation.Resources} does not represent a valid ResourceDictionary");
                        }
                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteWarning(ex.GetLogMessage($"Could not load XAML resource dictionary located at {modelInformation.Resources}"));
                    }
                }
            }
            else if (modelInformation.Image != null && !string.IsNullOrEmpty(modelInformation.Image.Source))
            {
                if (resDic == null)
                {
                    resDic = new ResourceDictionary();
                }

                DataTemplate template = ResourcesHelper.CreateModelDataTemplateFromImage(modelInformation.Image, model, basePath);
                if (template != null)
                {
                    // The key is "DATA_" followed by the emitted type's full name, which is what
                    // Type's ToString gives.
                    resDic.Add("DATA_" + customModelType, template);

                    m_resources.Add(resDic);

                    if (deferred || ActivationProcessed)
                    {
                        Application.Current?.Resources.MergedDictionaries.Add(resDic);
                    }
                }
            }

            m_models.Add(model);

            // Models built before activation has been processed are only stored in m_models;
            // models built later, or from the deferred queue, are registered with the manager
            // here.
            if (deferred || ActivationProcessed)
            {
                Host.AudioSystem.ModelManager.Add(model);

                LogManager.WriteTrace($"CustomModel {modelInformation.UniqueId}: Successfully loaded!");
            }

            return true;
        }

        /// <summary>
        /// Collects, in order, the CustomModels folder under the application base path, then on a
        /// bundled macOS app the bundle's resources folder, and then the app-data folder. The first
        /// two are used only if they exist. The app-data one is always created and always included,
        /// so the array has one to three entries, and files in earlier folders are processed first.
        /// </summary>
        private void initializeDirectoryPath()
        {
            IApplicationInfo applicationInfo = PIoC.Get<IApplicationInfo>();

            IEnumerable<string> paths = Enumerable.Empty<string>();

            string basePath = Path.Combine(applicationInfo.BasePath, "CustomModels");
            if (Directory.Exists(basePath))
            {
                paths = paths.Append(basePath);
            }

            if (OperatingSystem.IsMacOS())
            {
                MacAppBundleInfo macOSBundleInfo = applicationInfo.MacOSBundleInfo;
                if (macOSBundleInfo.IsBundled())
                {
                    macOSBundleInfo = applicationInfo.MacOSBundleInfo;
                    string bundlePath = Path.Combine(macOSBundleInfo.ResourcesDirectory, "CustomModels");
                    if (Directory.Exists(bundlePath))
                    {
                        paths = paths.Append(bundlePath);
                    }
                }
            }

            string appDataPath = Path.Combine(applicationInfo.AppDataDirectory, "CustomModels");
            DalroVio.IO.Directory.Ensure(appDataPath);
            paths = paths.Append(appDataPath);

            m_directoriesPaths = paths.ToArray();

            LogManager.WriteTrace($"CustomModels directories '{String.Join('\n', m_directoriesPaths)}'");
        }

        /// <summary>
        /// Prefers a non-public InternalCreateEntity on the base type and falls back to the public
        /// CreateEntity. A void factory is left as it is. Otherwise it emits an override that
        /// constructs the derived entity from (this, the Guid? argument). It throws when no derived
        /// type was built or when that type has no constructor of that shape, and
        /// createDerivedEntityModel catches this as a failed build.
        /// </summary>
        private void overrideCreateEntityMethod(CustomModelInfo modelInformation, TypeBuilder typeBuilder, IEntityModel baseModel)
        {
            Type modelType = baseModel.GetType();

            string methodName = INTERNAL_CREATE_ENTITY_METHOD_NAME;

            MethodInfo baseMethod = modelType.GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic);

            if (baseMethod == null)
            {
                methodName = CREATE_ENTITY_METHOD_NAME;
                baseMethod = modelType.GetMethod(methodName);
            }

            if (baseMethod.ReturnType == typeof(void))
            {
                return;
            }

            IProvideEntityTypeForCustomModels customEntityModel = baseModel as IProvideEntityTypeForCustomModels;

            Type baseEntityType;
            if (!m_createEntityCache.ContainsKey(modelType))
            {
                // Models that report their entity type avoid the probe. Otherwise one entity is
                // created with a null id just to read its type, and it is disposed if it is
                // IDisposable.
                baseEntityType = customEntityModel?.GetCreateEntityType();
                if (baseEntityType == null)
                {
                    IEntity baseEntity = baseModel.CreateEntity(null);
                    baseEntityType = baseEntity.GetType();

                    if (baseEntity is IDisposable disposable)
                    {
                        disposable.Dispose();
                    }
                }
                m_createEntityCache[modelType] = baseEntityType;
            }
            else
            {
                baseEntityType = m_createEntityCache[modelType];
            }

            Type derivedEntityType = createDerivedEntity(modelInformation, baseEntityType);
			
            if (derivedEntityType != null)
            {
                // Such models must also report the new entity type, so GetCreateEntityType is
                // overridden to return the derived type.
                if (customEntityModel != null)
                {
                    typeBuilder.OverrideReturnValueMethod(modelType, GET_CREATE_ENTITY_TYPE_METHOD_NAME, derivedEntityType);
                }


                MethodBuilder methodBuilder = typeBuilder.DefineMethod(
                    typeBuilder.FullName + methodName,
                    MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.Virtual | MethodAttributes.HideBySig,
                    baseMethod.CallingConvention,
                    baseMethod.ReturnType,
                    new Type[] { typeof(Guid?) });

                ILGenerator generator = methodBuilder.GetILGenerator();

                ConstructorInfo[] constructors = derivedEntityType.GetConstructors();
                foreach (ConstructorInfo constructor in constructors)
                {
                    ParameterInfo[] result = constructor.GetParameters();
                    // The matching constructor takes something assignable to IEntityModel and then
                    // a Guid?; the first one found is used and the method returns right after
                    // binding the override.
                    if (result.Length == 2 && typeof(IEntityModel).IsAssignableFrom(result[0].ParameterType) && typeof(Guid?).IsAssignableFrom(result[1].ParameterType))
                    {
                        ConstructorInfo cInfo = constructor;

                        generator.DeclareLocal(typeof(IEntity));
                        generator.Emit(OpCodes.Nop);
                        // Loads this model and the Guid? argument, constructs the entity, and
                        // returns it through a single local.
                        generator.Emit(OpCodes.Ldarg_0);
                        generator.Emit(OpCodes.Ldarg_1);
                        generator.Emit(OpCodes.Newobj, cInfo);
                        generator.Emit(OpCodes.Stloc_0);
                        generator.Emit(OpCodes.Ldloc_0);
                        generator.Emit(OpCodes.Ret);
                        typeBuilder.DefineMethodOverride(methodBuilder, baseMethod);
                        return;
                    }
                }
            }

            throw new Exception("Could not override the CreateEntity method");
        }

        /// <summary>
        /// Looks first among regular models and then among custom-model bases, such as the one
        /// registered in the constructor. A lookup that succeeds with a null model counts as not
        /// found.
        /// </summary>
        private bool tryGetModelTypeFromUniqueId(string uniqueId, out IEntityModel model)
        {
            if (Host.AudioSystem.ModelManager.TryGetModel(uniqueId, out model) || Host.AudioSystem.ModelManager.TryGetCustomModelBase(uniqueId, out model))
            {
                return model != null;
            }

            model = null;
            return false;
        }

        /// <summary>
        /// Reads every .xml file under each directory, including subfolders, lazily. A file that
        /// fails to deserialize is logged and skipped. FilePath is stored so that relative resource
        /// paths can later be resolved against the file's folder.
        /// </summary>
        protected virtual IEnumerable<CustomModelsInfo> LoadModelsInformation()
        {
            XmlSerializer serializer = XmlSerializerCache.Default.GetSerializer(typeof(CustomModelsInfo));

            foreach (string directoryPath in m_directoriesPaths)
            {
                if (!Directory.Exists(directoryPath))
                {
                    continue;
                }
                
                string[] files = Directory.GetFiles(directoryPath, "*.xml", SearchOption.AllDirectories);
                foreach (string filePath in files)
                {
                    CustomModelsInfo info;
                    try
                    {
                        using (XmlReader xmlReader = XmlReader.Create(filePath))
                        {
                            info = (CustomModelsInfo)serializer.Deserialize(xmlReader);
                            info.FilePath = filePath;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteWarning(ex.GetLogMessage("Loading failed while deserializing '" + filePath + "'"));
                        continue;
                    }

                    yield return info;
                }
            }
        }

        /// <summary>
        /// The interface keys are registered before any definition is built, so custom interface
        /// entries can resolve during the loop. A definition that is rejected is only traced; the
        /// loop continues with the next one.
        /// </summary>
        protected override void OnActivate()
        {
            EntityModelManager modelManager = Host.AudioSystem.ModelManager;

            modelManager.RegisterCustomModelInterface(ADD_INTERFACE_AES_NAME, typeof(ISupportAES3));
            modelManager.RegisterCustomModelInterface(ADD_INTERFACE_EXTERNALGAIN_NAME, typeof(ISupportExternalGain));
            modelManager.RegisterCustomModelInterface(ADD_INTERFACE_REQUIRE_OEM_CERT_NAME, typeof(IRequireOemCertUpload));
            modelManager.RegisterCustomModelInterface(ADD_INTERFACE_CANCHANGESPEAKERLAYOUT_NAME, typeof(ICanChangeSpeakerLayout));
            modelManager.RegisterCustomModelInterface(ADD_INTERFACE_OVERRIDE_DEFAULT_PRESET_FOLDER_NAME, typeof(IOverrideDefaultPresetFolder));
            modelManager.RegisterCustomModelInterface(ADD_INTERFACE_CANCHANGESPEAKERLAYOUT_ONLYIFMANUFACTURER_NAME, typeof(ICanChangeSpeakerLayoutOnlyIfManufacturer));

            foreach (CustomModelsInfo info in LoadModelsInformation())
            {
                string basePath = Path.GetDirectoryName(info.FilePath);

                foreach (CustomModelInfo modelInformation in info.Models)
                {
                    if (!AddCustomModel(modelInformation, basePath))
                    {
                        LogManager.WriteTrace($"The model '{modelInformation.UniqueId}' from file '{info.FilePath}' failed to load");
                    }
                }
            }

            base.OnActivate();

            // Definitions whose base never appeared during activation stay queued and are only
            // reported here.
            if (m_deferredModelCreationEntries?.Count > 0)
            {
                foreach (DeferredModelCreationEntry entry in m_deferredModelCreationEntries)
                {
                    LogManager.WriteTrace($"The model '{entry.Info.UniqueId}' based on '{entry.Info.BasedOn}' has been deferred, since the base type is not loaded");
                }
            }
        }

        /// <summary>
        /// Detaches the handler and drops queued definitions; models already built remain in
        /// m_models.
        /// </summary>
        protected override void OnDeactivate()
        {
            Host.AudioSystem.ModelManager.ModelAdded -= onModelAdded;
            Host.AudioSystem.ModelManager.CustomModelBaseAdded -= onModelAdded;

            m_deferredModelCreationEntries.Clear();
            
            base.OnDeactivate();
        }
        
        protected override void OnInitialize()
        {
            base.OnInitialize();

            initializeDirectoryPath();
        }

        /// <summary>
        /// Rejects a definition whose UniqueId equals its BasedOn, or one that fails IsValidModel.
        /// UpdateChildsVersions runs on the caller's object, and the XML round trip that follows
        /// gives a separate copy for the plugin to keep. If the final id is already registered, it
        /// returns true without building anything.
        /// </summary>
        public bool AddCustomModel(CustomModelInfo modelDetails, string basePath)
        {
            if (modelDetails.UniqueId.Equals(modelDetails.BasedOn))
            {
                LogManager.WriteError($"CustomModel {modelDetails.UniqueId}: Cannot create a model whose UniqueId is the same as its base");
                return false;
            }

            if (!modelDetails.IsValidModel())
            {
                LogManager.WriteError($"CustomModel {modelDetails.UniqueId}: Model details not valid");
                return false;
            }

            modelDetails.UpdateChildsVersions();

            //Create a copy so we don't modify the source
            modelDetails = Serializer<CustomModelInfo>.LoadXmlString(Serializer<CustomModelInfo>.GetXml(modelDetails));

            EntityModelManager modelManager = Host.AudioSystem.ModelManager;
            if (modelManager.TryGetModel(modelDetails.GetFinalUniqueId(), out IEntityModel _))
            {
                return true;
            }
            else if (tryGetModelTypeFromUniqueId(modelDetails.BasedOn, out IEntityModel model))
            {
                return createDerivedEntityModel(modelDetails, model, false, basePath);
            }
            else
            {
                // Subscribing only when the queue goes from empty to non-empty keeps the handler
                // from being attached twice. A queued definition counts as success.
                if (m_deferredModelCreationEntries.Count == 0)
                {
                    modelManager.ModelAdded += onModelAdded;
                    modelManager.CustomModelBaseAdded += onModelAdded;
                }

                m_deferredModelCreationEntries.Add(new DeferredModelCreationEntry(modelDetails, basePath));
                return true;
            }
        }

        /// <summary>
        /// Holds a copied definition together with the folder of its source file, so that resources
        /// can still be resolved when the base model appears later.
        /// </summary>
        private class DeferredModelCreationEntry
        {
            private readonly string m_BasePath;
            private readonly CustomModelInfo m_Info;

            public string BasePath => m_BasePath;
            
            public CustomModelInfo Info => m_Info;

            public DeferredModelCreationEntry(CustomModelInfo info, string basePath)
            {
                m_Info = info;
                m_BasePath = basePath;
            }
        }
    }

}
