/*
 * Keeps one shared registry of user EQ curves: it reads curve files (XML, text, CSV and Smaart
 * .trf/.srf) into ImportedEQCurve objects, writes curves back out in those formats, copies them
 * into a stored-curves folder tree, and deletes them. Every imported curve goes to the
 * IProvideCustomCurves service taken from the IoC container, which owns the Curves list. Each
 * curve is also recorded in a cache keyed by its stored file path, which carries display settings
 * across reloads. The plugin configuration supplies the stored-curves root, the default export
 * format and the saved cache, so SetPluginConfiguration needs to run before LoadStoredCurves for
 * saved settings to be reapplied. StoreCurveFile and ExportCurve call each other: storing exports
 * to a temp file and copies it, and exporting can re-import what it wrote.
 */
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Extensions.EQCurves.Curves;
using DalroVio.Audio.Extensions.EQCurves.Enums;
using DalroVio.Audio.Extensions.EQCurves.Localization;
using DalroVio.Audio.Windows;
using DalroVio.BaseImplementations;
using DalroVio.CurvesOperations;
using DalroVio.CurvesOperations.Extensions;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.CurvesOperations.PointsGenerators;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Graphics;
using DalroVio.IO;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Plugins;
using DalroVio.SmaartFileSupport;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Directory = System.IO.Directory;
using File = System.IO.File;
using Path = System.IO.Path;

namespace DalroVio.Audio.Extensions.EQCurves
{
    /// <summary>
    /// Singleton; the private constructor means the Istance property is the only way to get an
    /// instance.
    /// </summary>
    public class CurvesManager
    {
        #region Constructor

        /// <summary>
        /// Resolves the curves provider from the IoC container on first access to Istance, so the
        /// container must already be set up by then. The cache starts empty until
        /// SetPluginConfiguration replaces it with the saved one.
        /// </summary>
        private CurvesManager()
        {
            CustomCurvesProvider = Caliburn.Micro.IoC.Get<IProvideCustomCurves>();
            m_storedEqCurvesCache = new Collections.XmlSerializableDictionary<string, ImportedEQCurve>();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Subfolder of StoredCurvesPath for curves whose IsSpectrum is false; TransfCurvesPath and
        /// the re-import check in ExportCurve rely on it.
        /// </summary>
        public const string TRANSF_CURVES_FOLDER = "Transfer Function";

        /// <summary>
        /// Subfolder of StoredCurvesPath for curves whose IsSpectrum is true.
        /// </summary>
        public const string SPECTR_CURVES_FOLDER = "Spectrum";

        private static readonly object m_istanceLocker = new object();

        private static CurvesManager m_istance;

        /// <summary>
        /// Double-checked locking: the outer null test avoids taking the lock once the instance
        /// exists, and the inner test stops two threads that both passed the outer test from each
        /// creating an instance.
        /// </summary>
        public static CurvesManager Istance
        {
            get
            {
                if (m_istance == null)
                {
                    lock (m_istanceLocker)
                    {
                        if (m_istance == null)
                        {
                            m_istance = new CurvesManager();
                        }
                    }
                }

                return m_istance;
            }
        }

        /// <summary>
        /// Owns the list of curves on show; every add and remove in this class goes through it.
        /// </summary>
        protected IProvideCustomCurves CustomCurvesProvider { get; private set; }
        public Collections.ObjectModel.IReadOnlyObservableList<CurvesOperations.Interfaces.ICustomCurve> Curves
        {
            get { return CustomCurvesProvider.CustomCurves; }
        }

        /// <summary>
        /// Uses the configured "StoredCurvesPath" field when it is present and not blank, with its
        /// separators normalized. With no configuration, no key, or a blank value such as "  ", it
        /// falls back to the plugin's default folder.
        /// </summary>
        public string StoredCurvesPath
        {
            get
            {
                if (m_configuration != null && m_configuration.Fields.TryGetValue("StoredCurvesPath", out string path) && !string.IsNullOrWhiteSpace(path))
                {
                    return Path.Combine(DalroVio.IO.Path.NormalizeSeparators(path));
                }

                return EQCurvesPlugin.DefaultStoredCurvesPath;
            }
        }

        /// <summary>
        /// Reading this property can create the folder on disk, or reset the configured root,
        /// through validateCurvesFolderPath.
        /// </summary>
        public string TransfCurvesPath
        {
            get { return validateCurvesFolderPath(StoredCurvesPath, TRANSF_CURVES_FOLDER); }
        }

        public string SpectrCurvesPath
        {
            get { return validateCurvesFolderPath(StoredCurvesPath, SPECTR_CURVES_FOLDER); }
        }

        #endregion Properties

        #region Fields

        /// <summary>
        /// Maps a curve's StoredFilePath to the latest ImportedEQCurve for that file, so settings
        /// such as color, name and display range can be reapplied when the file is loaded again.
        /// </summary>
        private Dictionary<string, ImportedEQCurve> m_storedEqCurvesCache;

        /// <summary>
        /// Set only by SetPluginConfiguration; while it is null, every lookup falls back to its
        /// default.
        /// </summary>
        private PluginConfiguration m_configuration;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Imports every file directly in the folder first, then walks each subfolder depth-first.
        /// Files are imported with storeCurve false, so they stay where they are and pick up cached
        /// settings. Unsupported or unreadable files only make ImportCurve return false and are
        /// skipped. A missing folder is ignored.
        /// </summary>
        private void loadStoredCurves(string directoryPath)
        {
            if (!Directory.Exists(directoryPath))
            {
                return;
            }

            foreach (var file in Directory.EnumerateFiles(directoryPath))
            {
                ImportCurve(file, false);
            }

            foreach (var subDir in Directory.EnumerateDirectories(directoryPath))
            {
                loadStoredCurves(subDir);
            }
        }

        /// <summary>
        /// Returns storedPath joined with folderPath, creating the folder if it does not exist. If
        /// creating it throws, the configured root is replaced with the default one and the
        /// subfolder is created there. An exception while creating the default folder is not caught
        /// and reaches the caller.
        /// </summary>
        private string validateCurvesFolderPath(string storedPath, string folderPath)
        {
            var result = Path.Combine(storedPath, folderPath);
            if (Directory.Exists(result))
            {
                return result;
            }

            try
            {
                //try creating the subfolder
                Directory.CreateDirectory(result);
            }
            catch
            {
                //if it fails, fall back to the default path
                var defPath = EQCurvesPlugin.DefaultStoredCurvesPath;

                // The field is overwritten only when it already exists; after that,
                // StoredCurvesPath itself returns the default root.
                if (m_configuration != null && m_configuration.Fields.ContainsKey("StoredCurvesPath"))
                {
                    m_configuration.Fields["StoredCurvesPath"] = defPath;
                }

                result = Path.Combine(defPath, folderPath);
                if (!Directory.Exists(result))
                {
                    Directory.CreateDirectory(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Adding a path that is already cached does not throw: the new curve replaces the old
        /// entry. When updateCurveFromCache is true, the old entry's display settings, name, invert
        /// and EQ-interaction flags and magnitude offset are first copied onto the incoming curve,
        /// so a reloaded file looks as it did before.
        /// </summary>
        public void AddCurveToStoredCache(ImportedEQCurve curve, bool updateCurveFromCache = false)
        {
            if (m_storedEqCurvesCache.ContainsKey(curve.StoredFilePath))
            {
                if (updateCurveFromCache)
                {
                    var cached = m_storedEqCurvesCache[curve.StoredFilePath];
                    curve.CurveColor = cached.CurveColor;
                    curve.LFDisplay = cached.LFDisplay;
                    curve.HFDisplay = cached.HFDisplay;
                    curve.IsMagnitudeVisible = cached.IsMagnitudeVisible;
                    curve.IsPhaseVisible = cached.IsPhaseVisible;
                    curve.Name = cached.Name;
                    curve.Invert = cached.Invert;
                    curve.EqInteract = cached.EqInteract;
                    // The offset lives on the magnitude point generator, so both magnitudes are
                    // cast to MagnitudePointGenerator to copy it.
                    curve.Magnitude.As<MagnitudePointGenerator>().Offset = cached.Magnitude.As<MagnitudePointGenerator>().Offset;
                }

                m_storedEqCurvesCache[curve.StoredFilePath] = curve;
            }
            else
            {
                m_storedEqCurvesCache.Add(curve.StoredFilePath, curve);
            }
        }

        /// <summary>
        /// Returns the curve unchanged when its linked EQ has no valid last curve. Otherwise it
        /// returns CurvesMath.Multiply of the curve and that EQ curve.
        /// </summary>
        public IBaseCurve CalculateEqInteraction(ICustomCurve curve)
        {
            if (!LastCurveIsValid(curve.LinkedEq, out var lastCurve))
            {
                return curve;
            }

            return CurvesMath.Multiply(curve, lastCurve);
        }

        /// <summary>
        /// Picks the overload by runtime type. Imported curves also lose their stored file and
        /// cache entry, math-operation curves are only removed from the provider, and any other
        /// curve is simply removed. A null curve gives false.
        /// </summary>
        public bool DeleteCurve(ICustomCurve curve)
        {
            //we do not enforce curve type but we still need the reference to notify
            if (curve == null)
            {
                return false;
            }

            if (curve is ImportedEQCurve import)
            {
                return DeleteCurve(import);
            }

            if (curve is LiveMathOperationCurve op)
            {
                return DeleteCurve(op);
            }

            CustomCurvesProvider.RemoveCustomCurve(curve);
            return true;
        }

        /// <summary>
        /// Runs in order: sends the stored file to the recycle bin (only when it is under the
        /// stored root), drops the cache entry, then removes the curve from the provider. Returns
        /// true even when the file was left on disk.
        /// </summary>
        public bool DeleteCurve(ImportedEQCurve curve)
        {
            //we do not enforce curve type but we still need the reference to notify
            if (curve == null)
            {
                return false;
            }

            DeleteCurve(curve.StoredFilePath);
            m_storedEqCurvesCache.Remove(curve.StoredFilePath);
            CustomCurvesProvider.RemoveCustomCurve(curve);
            return true;
        }

        public bool DeleteCurve(LiveMathOperationCurve curve)
        {
            //we do not enforce curve type but we still need the reference to notify
            if (curve == null)
            {
                return false;
            }

            CustomCurvesProvider.RemoveCustomCurve(curve);
            return true;
        }

        /// <summary>
        /// Only files whose folder path starts with StoredCurvesPath are touched, so a curve
        /// imported from anywhere else is never removed from disk. A matching file goes to the
        /// recycle bin rather than being deleted outright.
        /// </summary>
        public void DeleteCurve(string storedFilePath)
        {
            var dir = Path.GetDirectoryName(storedFilePath);
            if (dir == null || !dir.StartsWith(StoredCurvesPath))
            {
                return;
            }

            if (File.Exists(storedFilePath))
            {
                DalroVio.Windows.IO.RecycleBin.TryDelete(storedFilePath);
            }
        }

        /// <summary>
        /// Writes in the format given by GetDefaultCurveExtension.
        /// </summary>
        public void ExportCurve(DetailedCurve curve, string fileName, bool importAfter = false)
        {
            ExportCurve(curve, GetDefaultCurveExtension(), fileName, importAfter);
        }

        /// <summary>
        /// Works on a clone so the caller's curve keeps its points. The clone is disposed in the
        /// finally block on every path. The steps run in order: Smaart-imported copies are reset to
        /// their source file's points, the EQ interaction is applied, points are made uniform, then
        /// trimmed to the curve's LF/HF display range. A write error is logged and shown in a
        /// warning box, and nothing is re-imported. An unknown format writes and imports nothing.
        /// </summary>
        public void ExportCurve(DetailedCurve curve, CurvesExportExtensions format, string filePath, bool importAfter = false)
        {
            //Smaart import workaround
            var copy = curve.Clone().As<DetailedCurve>();
            if (copy is ISmaartImportedCurve smaart)
            {
                // Replaces the clone's current points with the data of the Smaart file the curve
                // came from.
                smaart.SetPoints(smaart.OriginSmaartFile);
            }

            // The interaction is computed from the original curve, and its magnitude, phase and
            // coherence then replace the clone's points.
            if (curve is CustomEQCurve analog && analog.EqInteract)
            {
                var flat = CalculateEqInteraction(analog);
                copy.SetPoints(flat.Magnitude.Points, flat.Phase.Points, flat.Coherence.Points);
            }

            CurvesMath.Uniform(copy);

            if (curve is CustomEQCurve imported)
            {
                CurvesMath.Trim(copy, imported.LFDisplay, imported.HFDisplay);
            }

            try
            {
                switch (format)
                {
                    case CurvesExportExtensions.Smaart:
                        {
                            var smaartFile = new SmaartFile(copy);
                            smaartFile.WriteSmaartFile(filePath);
                        }
                        break;

                    case CurvesExportExtensions.Xml:
                        {
                            var settings = new XmlWriterSettings { Indent = true };
                            using (var writer = XmlWriter.Create(filePath, settings))
                            {
                                copy.WriteXml(writer);
                            }
                        }
                        break;

                    case CurvesExportExtensions.Txt:
                        {
                            using (var writer = File.CreateText(filePath))
                            {
                                copy.WriteText(writer);
                            }
                        }
                        break;

                    case CurvesExportExtensions.Csv:
                        {
                            using (var writer = File.CreateText(filePath))
                            {
                                copy.WriteCsv(writer);
                            }
                        }
                        break;

                    default:
                        return;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteWarning(ex.GetLogMessage());
                var message = LocalizationManager.GetResource<string>(TextKeysEqCurves.CurveExportErrorMsg);
                var title = LocalizationManager.GetResource<string>(Audio.Common.Localization.AudioCommonTextKeys.Error);
                Caliburn.Micro.IoC.Get<IWindowManagerEx>().ShowMessageBox(null, message, title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning, System.Windows.MessageBoxResult.OK, null);
                return;
            }
            finally
            {
                copy.Dispose();
            }

            // Re-imports only after a successful write. A file written inside the stored folder
            // for its curve type is imported without being stored again; one written anywhere else
            // is also copied into the stored folder.
            if (!importAfter)
            {
                return;
            }

            var dir = Path.GetDirectoryName(filePath);
            if (dir == null)
            {
                return;
            }

            var isUnder = dir.StartsWith(curve.IsSpectrum ? SpectrCurvesPath : TransfCurvesPath);

            ImportCurve(filePath, !isUnder);
        }

        public CurvesExportExtensions GetDefaultCurveExtension()
        {
            // The configuration value is cast straight to the enum. With no configuration or no
            // "DefaultCurveExtension" key, the result is Smaart.
            return m_configuration == null
                ? CurvesExportExtensions.Smaart
                : m_configuration.Fields.ContainsKey("DefaultCurveExtension")
                    ? (CurvesExportExtensions)m_configuration.Fields["DefaultCurveExtension"]
                    : CurvesExportExtensions.Smaart;
        }

        /// <summary>
        /// For Smaart, spectrum curves get ".srf" and other curves ".trf". An unknown value gives
        /// an empty string, which StoreCurveFile treats as "keep the source file's extension".
        /// </summary>
        public string GetDefaultCurveExtensionString(bool isSpectrum)
        {
            //return extension from default setting
            var ext = GetDefaultCurveExtension();
            switch (ext)
            {
                case CurvesExportExtensions.Smaart:
                    {
                        return isSpectrum ? ".srf" : ".trf";
                    }

                case CurvesExportExtensions.Xml:
                    return ".xml";

                case CurvesExportExtensions.Csv:
                    return ".csv";

                case CurvesExportExtensions.Txt:
                    return ".txt";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Chooses a reader from the lower-cased extension. A path with no extension, or an unknown
        /// one, returns false. Any exception while reading is logged and returns false, as does a
        /// curve that ends with no magnitude points. On success the curve may be copied into the
        /// stored folder, its points are reduced, and it is cached and handed to the provider.
        /// </summary>
        public bool ImportCurve(string filePath, bool storeCurve = true)
        {
            var ext = Path.GetExtension(filePath);
            if (ext == null)
            {
                return false;
            }

            ext = ext.ToLower();

            ImportedEQCurve importedCurve;
            try
            {
                switch (ext)
                {
                    case ".xml":
                        {
                            importedCurve = new ImportedEQCurve();
                            // Resolves no external resources while reading the XML; the curve's
                            // name comes from the file's content.
                            using (var reader = new XmlTextReader(filePath) { XmlResolver = null })
                            {
                                importedCurve.ReadXml(reader);
                            }
                        }
                        break;

                    case ".txt":
                    case ".csv":
                        {
                            // For text and CSV, the name is taken from the file name, because the
                            // content is not expected to carry one.
                            importedCurve = new ImportedEQCurve { Name = Path.GetFileNameWithoutExtension(filePath), };

                            using (var textReader = File.OpenText(filePath))
                            {
                                if (ext.Equals(".txt"))
                                {
                                    importedCurve.ReadText(textReader);
                                }
                                else
                                {
                                    importedCurve.ReadCsv(textReader);
                                }
                            }

                            // The first pass consumed the reader, so the file is opened again for
                            // the second attempt with the Smaart-style curve.
                            if (!importedCurve.Magnitude.Points.Any())
                            {
                                //failed to read the points, retry as a Smaart curve
                                importedCurve.Dispose();
                                importedCurve = new SmaartImportedCurve(importedCurve);

                                using (var textReader = File.OpenText(filePath))
                                {
                                    if (ext.Equals(".txt"))
                                    {
                                        importedCurve.ReadText(textReader);
                                    }
                                    else
                                    {
                                        importedCurve.ReadCsv(textReader);
                                    }
                                }
                            }
                        }
                        break;

                    case ".trf":
                    case ".srf":
                        {
                            // A file that GetSmaartFile cannot read comes back as null and returns
                            // false.
                            var smaart = SmaartFile.GetSmaartFile(filePath);
                            if (smaart == null)
                            {
                                return false;
                            }

                            importedCurve = new SmaartImportedCurve(smaart);
                            break;
                        }

                    default:
                        {
                            return false;
                        }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage("Exception while reading curve"));
                return false;
            }

            // This check applies to every format, so an empty file never reaches the cache or the
            // provider.
            if (!importedCurve.Magnitude.Points.Any())
            {
                importedCurve.Dispose();
                return false;
            }

            // Set before StoreCurveFile, which replaces it with the path of the stored copy; the
            // cache key is therefore the copy's path when the curve is stored.
            importedCurve.StoredFilePath = filePath;
            if (storeCurve)
            {
                StoreCurveFile(filePath, importedCurve);
            }

            //still store importedFilePath in case we decide to store it later, but don't overwrite currently stored data
            //this might happen for exsisting smaart files
            CurvesMath.Reduce(importedCurve);
            // Passing !storeCurve means files loaded in place take their cached settings, while a
            // freshly stored copy keeps its own.
            AddCurveToStoredCache(importedCurve, !storeCurve);
            CustomCurvesProvider.AddCustomCurve(importedCurve);
            return true;
        }

        /// <summary>
        /// Checks the EQ the provider last selected.
        /// </summary>
        public bool LastCurveIsValid()
        {
            return LastCurveIsValid(CustomCurvesProvider.LastSelectedEqId);
        }

        public bool LastCurveIsValid(string eqId)
        {
            return LastCurveIsValid(eqId, out var curve);
        }

        /// <summary>
        /// Valid only when the provider holds a last curve for eqId and that curve has both phase
        /// and magnitude points.
        /// </summary>
        public bool LastCurveIsValid(string eqId, out IBaseCurve curve)
        {
            if (!CustomCurvesProvider.LastEqCurves.TryGetValue(eqId, out curve))
            {
                return false;
            }

            return curve.Phase.Points.Any() && curve.Magnitude.Points.Any();
        }

        /// <summary>
        /// Loads the TRANSF folder first, then the SPECTR folder; reading each path property
        /// creates the folder if it is missing.
        /// </summary>
        public void LoadStoredCurves()
        {
            loadStoredCurves(TransfCurvesPath);
            loadStoredCurves(SpectrCurvesPath);
        }

        /// <summary>
        /// Rebuilds curves from the "StoredCurvesCache" configuration field, where each entry is a
        /// string-to-string map passed to the ImportedEQCurve constructor. A missing configuration,
        /// a missing key, or a value of another type gives an empty dictionary.
        /// </summary>
        public Dictionary<string, ImportedEQCurve> ReadStoredCurvesCache()
        {
            var curves = new Dictionary<string, ImportedEQCurve>();
            if (m_configuration == null || !m_configuration.Fields.ContainsKey("StoredCurvesCache"))
            {
                return curves;
            }

            var storedCurves = m_configuration.Fields["StoredCurvesCache"] as Collections.XmlSerializableDictionary<string, Collections.XmlSerializableDictionary<string, string>>;
            if (storedCurves == null)
            {
                return curves;
            }

            foreach (var storedCurve in storedCurves)
            {
                var curve = new ImportedEQCurve(storedCurve.Value);
                curves.Add(storedCurve.Key, curve);
            }

            return curves;
        }

        /// <summary>
        /// Removes from the live cache every path that no longer belongs to an ImportedEQCurve in
        /// Curves. The loop runs over a ToList snapshot, so removing entries inside it is allowed.
        /// Each remaining curve is turned into a string map and written to "StoredCurvesCache",
        /// replacing or adding the field.
        /// </summary>
        public void SaveStoredCurvesCache()
        {
            if (m_configuration == null)
            {
                return;
            }

            var storedCurves = new Collections.XmlSerializableDictionary<string, Collections.XmlSerializableDictionary<string, string>>();
            foreach (var element in m_storedEqCurvesCache.ToList())
            {
                if (!Curves.Any(x => x is ImportedEQCurve && ((ImportedEQCurve)x).StoredFilePath.Equals(element.Key)))
                {
                    m_storedEqCurvesCache.Remove(element.Key);
                    continue;
                }

                storedCurves.Add(element.Key, new Collections.XmlSerializableDictionary<string, string>(element.Value.ToDictionary()));
            }

            if (m_configuration.Fields.ContainsKey("StoredCurvesCache"))
            {
                m_configuration.Fields["StoredCurvesCache"] = storedCurves;
            }
            else
            {
                m_configuration.Fields.Add("StoredCurvesCache", storedCurves);
            }
        }

        /// <summary>
        /// The first non-null configuration wins, and later calls are ignored. Loading the saved
        /// cache here replaces any entries added earlier.
        /// </summary>
        public void SetPluginConfiguration(PluginConfiguration configuration)
        {
            if (m_configuration != null)
            {
                return;
            }

            m_configuration = configuration;
            m_storedEqCurvesCache = ReadStoredCurvesCache();
        }

        /// <summary>
        /// Exports the curve to a unique temp file in the default format. For Smaart, the result is
        /// re-read from that file; otherwise it wraps the curve. The temp file is then stored under
        /// the curve's name with the default extension for its type. Returns the new curve with
        /// StoredFilePath pointing at the stored copy.
        /// </summary>
        public ImportedEQCurve StoreCurveFile(DetailedCurve curve, string storePath = "")
        {
            var temp = TempManager.GetUniqueTempFileName(".tmp");
            var ext = GetDefaultCurveExtension();
            ExportCurve(curve, ext, temp);
            ImportedEQCurve result;

            if (ext == CurvesExportExtensions.Smaart)
            {
                result = new SmaartImportedCurve(SmaartFile.GetSmaartFile(temp));
            }
            else
            {
                result = new ImportedEQCurve(curve);
            }

            StoreCurveFile(temp, result, storePath, GetDefaultCurveExtensionString(curve.IsSpectrum));
            return result;
        }

        /// <summary>
        /// The target folder is storePath, or the folder for the curve's type when storePath is
        /// blank; it is created if needed. The file name is the curve name plus the given
        /// extension, or the source file's extension when none is given, made into a valid file
        /// name. An existing source is copied; otherwise the curve is exported to the target.
        /// </summary>
        public void StoreCurveFile(string filePath, ImportedEQCurve curve, string storePath = "", string extension = "")
        {
            string name;

            if (string.IsNullOrWhiteSpace(extension))
            {
                name = curve.Name + Path.GetExtension(filePath);
            }
            else
            {
                name = curve.Name + extension;
            }

            string fileStorePath;
            if (string.IsNullOrWhiteSpace(storePath))
            {
                fileStorePath = curve.IsSpectrum ? SpectrCurvesPath : TransfCurvesPath;
            }
            else
            {
                fileStorePath = storePath;
            }

            DalroVio.IO.Directory.Ensure(fileStorePath);
            name = DalroVio.IO.Path.EnsureValidFileName(name, "!");
            var file = Path.Combine(fileStorePath, name);
            // On a name clash, FindFreeFilePath chooses another path and the curve is renamed to
            // that file's name, so Name and the stored file stay matched.
            if (File.Exists(file))
            {
                file = DalroVio.IO.Path.FindFreeFilePath(file);
                curve.Name = Path.GetFileNameWithoutExtension(file);
            }

            if (File.Exists(filePath))
            {
                File.Copy(filePath, file, true);
            }
            else
            {
                ExportCurve(curve, file, false);
            }

            curve.StoredFilePath = file;
        }

        #endregion Methods
    }
}
