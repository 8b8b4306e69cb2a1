/*
 * Collects image files from up to three folders named "OV_DefaultImages" and loads each into a WPF
 * BitmapImage. The folders are checked in order: under the plugins directory, in the macOS bundle
 * resources when the app is bundled, and under the common documents directory. The constructor
 * builds that folder list and loads every image right away, so ImageItems is fixed once
 * construction ends. MEF exports the class and supplies the host and application info.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties;
using DalroVio.Diagnostics.Logging;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.Plugins;
using Directory = System.IO.Directory;
using Path = System.IO.Path;

namespace DalroVio.Audio.Extensions.OperatorView
{
    [Export]
    public class DefaultImagesHandler
    {
        public IReadOnlyList<DefaultImageItem> ImageItems { get; }

        [ImportingConstructor]
        public DefaultImagesHandler(IPluginHost host, IApplicationInfo appInfo)
        {
            // Load deployment images as wpf bitmap image
            var dirPaths = Enumerable.Empty<string>();
            // Deployment plugins dir
            var imageDir = Path.Combine(host.PluginsDirectory, "OV_DefaultImages");
            if (Directory.Exists(imageDir))
            {
                // Append returns a new sequence, so the result has to be assigned back.
                dirPaths = dirPaths.Append(imageDir);
                LogManager.WriteTrace(
                    $"OperatorView default images files loaded from '{imageDir}'");
            }

            if (OperatingSystem.IsMacOS())
            {
                if (appInfo.MacOSBundleInfo.IsBundled())
                {
                    imageDir = Path.Combine(appInfo.MacOSBundleInfo.ResourcesDirectory, "OV_DefaultImages");
                    if (Directory.Exists(imageDir))
                    {
                        dirPaths = dirPaths.Append(imageDir);
                        LogManager.WriteTrace(
                            $"OperatorView default images files loaded from '{imageDir}'");
                    }
                }
            }

            // Audiosuite user docs dir
            imageDir = Path.Combine(appInfo.CommonDocsDirectory, "OV_DefaultImages");
            // The documents folder is added whatever TryEnsure does. loadDefaultImages checks
            // again and yields nothing for a folder that does not exist.
            DalroVio.IO.Directory.TryEnsure(imageDir);
            dirPaths = dirPaths.Append(imageDir);
            LogManager.WriteTrace(
                $"OperatorView default images files loaded from '{imageDir}'");

            // ToList forces every image to load here, in folder order, instead of each time
            // ImageItems is enumerated.
            ImageItems = dirPaths.SelectMany(loadDefaultImages).ToList();
        }

        /// <summary>
        /// Iterator method. C# forbids yield return inside a try block that has a catch, so the
        /// file names are read inside the try and yielded after it. A missing folder or a listing
        /// error yields nothing, and the error is logged.
        /// </summary>
        private static IEnumerable<DefaultImageItem> loadDefaultImages(string path)
        {
            string[] files;
            try
            {
                if (!Directory.Exists(path))
                {
                    yield break;
                }

                files = Directory.GetFiles(path);
            }
            catch (Exception exc)
            {
                exc.LogAsError("Can't load OV default images because get files from path " + path);
                yield break;
            }

            // Every file is tried whatever its extension. Any file that fails to load is logged
            // and skipped, and the rest continue.
            foreach (var filePath in files)
            {
                DefaultImageItem imageItem = null;
                try
                {
                    var uri = new Uri(filePath);
                    // The BitmapImage is created on the UI thread so it belongs to that
                    // dispatcher. imageItem is read only after this call returns.
                    Execute.OnUIThread(() => imageItem = new DefaultImageItem
                    {
                        FileUri = uri, FileName = Path.GetFileNameWithoutExtension(filePath),
                        Image = new System.Windows.Media.Imaging.BitmapImage(uri)
                    });
                    // Skips the file if the UI-thread action did not assign an item.
                    if (imageItem == null)
                    {
                        continue;
                    }
                }
                catch (Exception exc)
                {
                    exc.LogAsError($"Exception while loading OV default image from path {filePath}");
                    continue;
                }

                yield return imageItem;
            }
        }
    }
}
