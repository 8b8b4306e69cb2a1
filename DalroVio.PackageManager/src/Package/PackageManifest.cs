/*
 * Holds a package's identity, client version range, install actions and dependencies, and converts
 * them to and from an indented JSON file. Export checks the required fields, builds an anonymous
 * object with camelCase keys, adds each action through BaseInstallAction.Export and writes the
 * text, logging and returning false on any failure. Import reads that same layout back with
 * dynamic access, rejects newer manifest formats, rebuilds actions through
 * BaseInstallAction.Import, and returns null for a missing file, empty content or an unresolved
 * action. The keys Export writes must match the keys Import reads.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using DalroVio.Diagnostics.Logging;
using DalroVio.WebSDK.PackageManager.Enums;
using DalroVio.PackageManager.Package.InstallActions;
using DalroVio.Extensions;

namespace DalroVio.PackageManager.Package
{
    public class PackageManifest
    {
        //Current supported version
        public const int CURRENT_VERSION = 1;
        /// <summary>
        /// Version 0.0 serves as the "not set" marker for IsMaxClientVersionValid; Version's ==
        /// compares components, so a 0.0 read from a file also matches.
        /// </summary>
        public static Version EmptyVersion = new Version();

        public Version Version { get; }

        /// <summary>
        /// Starts at CURRENT_VERSION; Import overwrites it with the file's value, which may be
        /// lower, while Export always writes CURRENT_VERSION.
        /// </summary>
        public int ManifestVersion { get; private set; }

        public string Id { get; }
        public PackageType Type { get; }
        public string Name { get; }
        public string Description { get; set; }
        public Version MinClientVersion { get; }
        public Version MaxClientVersion { get; set; }
        
        public string Publisher { get; }
        public Guid PublisherId { get; }

        //Stores file path for the zip parked to install
        public string SourceFilePath { get; set; }
        public bool IsGhost { get; set; }

        /// <summary>
        /// The setters are private, so outside code fills the lists created in the constructor, and
        /// Import swaps in fully built ones.
        /// </summary>
        public List<BaseInstallAction> InstallActions { get; private set; }
        public List<PackageDependency> Dependencies { get; private set; }

        public PackageManifest(string packageId, Version packageVersion, PackageType type, string name, string publisher, Guid publisherId, Version minClientVersion)
        {
            // Null, empty or whitespace ids throw here, so Import throws on a manifest with no id
            // instead of returning null.
            if (string.IsNullOrWhiteSpace(packageId))
            {
                throw new ArgumentException("Invalid package id", packageId);
            }

            ManifestVersion = CURRENT_VERSION;
            InstallActions = new List<BaseInstallAction>();
            Dependencies = new List<PackageDependency>();

            Id = packageId;
            Version = packageVersion;
            Type = type;
            Name = name;
            Publisher = publisher;
            PublisherId = publisherId;
            MinClientVersion = minClientVersion;
        }

        public static bool Export(PackageManifest manifest, string path)
        {
            try
            {
                // Id was already checked by the constructor. Version fields are not checked here;
                // a null one throws in ToString below and is caught, so Export returns false.
                if (string.IsNullOrWhiteSpace(manifest.Name) ||
                    string.IsNullOrWhiteSpace(manifest.Publisher) ||
                    manifest.Type == PackageType.Unknown ||
                    manifest.PublisherId == Guid.Empty )
                {
                    LogManager.WriteError("Invalid manifest");
                    return false;
                }

                //Actions
                var obj = new
                {
                    manifestVersion = CURRENT_VERSION,
                    type = manifest.Type,
                    id = manifest.Id,
                    name = manifest.Name,
                    description = manifest.Description ?? "", //Builder bug quick fix to avoid crashes
                    publisher = manifest.Publisher,
                    publisherId = manifest.PublisherId,
                    version = manifest.Version.ToString(),
                    minClientVersion = manifest.MinClientVersion.ToString(),
                    maxClientVersion = manifest.MaxClientVersion != null ? manifest.MaxClientVersion.ToString() : null,
                    isGhost = manifest.IsGhost,

                    actions = new List<dynamic>(),
                    dependencies = new List<dynamic>()
                };

                // Actions are written in list order, and Import rebuilds them in that same order.
                foreach (var action in manifest.InstallActions)
                {
                    var attrs = BaseInstallAction.Export(action);
                    obj.actions.Add(attrs);
                }

                foreach (var dependency in manifest.Dependencies)
                {
                    // Each dependency keeps only its id and its minimum version as a string.
                    obj.dependencies.Add(new { id = dependency.Id, minVersion = dependency.MinVersion.ToString() });
                }

                var str = JsonConvert.SerializeObject(obj, Formatting.Indented);

                File.WriteAllText(path, str);
            }
            catch (Exception e)
            {
                LogManager.WriteError(e.GetLogMessage());
                return false;
            }

            return true;
        }

        public static PackageManifest Import(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            dynamic obj = null;

            //Parse file
            using (StreamReader streamReader = new StreamReader(path))
            {
                obj = JsonConvert.DeserializeObject(streamReader.ReadToEnd());
            }

            if (obj == null)
            {
                LogManager.WriteWarning("Can't deserialize manifest {0}", path);
                return null;
            }

            // The file's format version decides whether this reader can handle it.
            int manifestVersion = obj.manifestVersion;

            // Equal or older formats pass; for example, a file with manifestVersion 2 returns null
            // while CURRENT_VERSION is 1.
            if (manifestVersion > CURRENT_VERSION)
            {
                LogManager.WriteWarning("Manifest version too new for file {0}", path);
                return null;
            }

            string id = obj.id;
            Version version = obj.version;
            PackageType type = obj.type;
            string name = obj.name;
            string publisher = obj.publisher;
            Guid publisherId = obj.publisherId;
            Version minClientVersion = obj.minClientVersion;

            // The object initializer runs after the constructor, so the file's ManifestVersion
            // replaces the CURRENT_VERSION set there.
            PackageManifest manifest = new PackageManifest(id, version, type, name, publisher, publisherId, minClientVersion)
            {
                Description = obj.description,
                MaxClientVersion = obj.maxClientVersion,
                ManifestVersion = manifestVersion,
                IsGhost = obj.isGhost
            };

            var installActions = new List<BaseInstallAction>();

            //Actions
            foreach (dynamic action in obj.actions)
            {
                // One unresolved action discards the whole manifest; debug carries the text used
                // in the error log.
                var installAction = BaseInstallAction.Import(action, out string debug);
                if (installAction == null)
                {
                    LogManager.WriteError("Install action {0} missing for file {1}", debug, path);
                    return null;
                }

                installActions.Add(installAction);
            }

            // The lists are assigned only after every action has parsed, so no partly filled
            // manifest is returned.
            manifest.InstallActions = installActions;

            var dependencies = new List<PackageDependency>();

            //Dependencies
            dynamic dependenciesObj = obj.dependencies;
            // The dependencies key is optional; when it is absent the manifest gets an empty list.
            if (dependenciesObj != null)
            {
                foreach (dynamic packageDependency in dependenciesObj)
                {
                    dependencies.Add(new PackageDependency((string)packageDependency.id, (Version)packageDependency.minVersion));
                }
            }

            manifest.Dependencies = dependencies;

            return manifest;
        }

        public bool IsMaxClientVersionValid()
        {
            // True only for a set, non-zero maximum: null gives false, 0.0 gives false, 2.1 gives
            // true.
            return MaxClientVersion != null && MaxClientVersion != EmptyVersion;
        }
    }
}
