/*
 * Locates the parts of a macOS .app bundle, starting from the bundle directory itself, its
 * Contents folder or its Contents/MacOS folder. GetBundleInfo walks up to the folder whose name
 * ends in .app and checks that Contents and MacOS exist; if any check fails it returns NotBundled.
 * IsBundled tells results apart from NotBundled by value equality.
 */
#nullable enable
using System;
using System.IO;

namespace DalroVio.Utilities {
    public record struct MacAppBundleInfo(
        string  AppDirectory,
        string  ContentsDirectory,
        string  MacOSDirectory,
        string? ResourcesDirectory) {
        /// <summary>
        /// All fields are null, so default(MacAppBundleInfo) compares equal to it as well.
        /// </summary>
        public static readonly MacAppBundleInfo NotBundled = new(null!, null!, null!, null);

        public static MacAppBundleInfo GetBundleInfo(string path) {
            var di = new DirectoryInfo(path);
            if (!di.Exists) throw new ArgumentException($"The specified path '{path}' is not an existing directory", nameof(path));

            DirectoryInfo? contentsDirectory = null;
            DirectoryInfo? macOsDirectory    = null;
            DirectoryInfo? appDirectory;

            // Are we in /Contents/MacOS?
            if (di.Name == "MacOS") {
                macOsDirectory = di;
                appDirectory   = di.Parent?.Parent;
            }
            else if (di.Name == "Contents") {
                contentsDirectory = di;
                appDirectory      = di.Parent;
            }
            else {
                appDirectory = di;
            }

            // The suffix check is ordinal, so Foo.APP is not a bundle, and a start folder such as
            // Foo.app/Contents/Resources resolves to Resources itself and fails here.
            if (appDirectory == null || !appDirectory.Name.EndsWith(".app", StringComparison.Ordinal)) {
                // not app bundle
                return MacAppBundleInfo.NotBundled;
            }

            contentsDirectory ??= new DirectoryInfo(Path.Combine(appDirectory.FullName, "Contents"));
            if (!contentsDirectory.Exists) {
                return MacAppBundleInfo.NotBundled;
            }

            macOsDirectory ??= new DirectoryInfo(Path.Combine(contentsDirectory.FullName, "MacOS"));
            if (!macOsDirectory.Exists) {
                return MacAppBundleInfo.NotBundled;
            }

            // Resources is not checked for existence; its path is returned either way.
            var resourcesDirectory = new DirectoryInfo(Path.Combine(contentsDirectory.FullName, "Resources"));

            return new MacAppBundleInfo(appDirectory.FullName, contentsDirectory.FullName, macOsDirectory.FullName, resourcesDirectory.FullName);
        }

        public bool IsBundled() => this != NotBundled;
    }
}
