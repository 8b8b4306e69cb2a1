/*
 * Lists a template file together with a preview image cached beside it, at the template path plus
 * .png. The base constructor reads the project information first. loadImage then reuses the cached
 * image when its write time matches the template's; otherwise it extracts preview.png from the
 * template's status archive and moves it into place. If no image results, a missing-preview
 * resource is copied to the cache path.
 */
using DalroVio.Audio.Projects.Status;
using DalroVio.Audio.Projects.Status.AudioSystem;
using DalroVio.Compressing.SevenZip;
using DalroVio.PrivateSecurity.Serialization;
using DalroVio;
using System.IO;

namespace Armonia.UI.ViewModels.TemplateRecent
{
    public class TemplatePaw : BasePaw
    {
        #region Variables
        private const string IMAGE_DEFAULT_NAME = "preview.png";
        #endregion

        #region Properties
        /// <summary>
        /// Image of the paw
        /// </summary>
        public string ImagePath { get; protected set; }
        #endregion

        #region Constructors
        public TemplatePaw(string path)
            : base(path, new FileInfo(path).LastWriteTime)
        {
            loadImage();
        }
        #endregion

        #region Private Methods
        private void loadImage()
        {
            string imagePath = $"{FilePath}.png";
            // A cached image counts as stale when its UTC write time differs from the template's.
            // For example, a template saved again after the image was cached has a newer write
            // time.
            if (!File.Exists(imagePath) || File.GetLastWriteTimeUtc(imagePath) != File.GetLastWriteTimeUtc(FilePath))
            {
                string ext = Path.GetExtension(FilePath);
                string tempPath;
                if (ext == ".pawtpl2")
                {
                    if (!AudioSystemV4Helper.ExtractAudioSystemStatus(FilePath, out tempPath, out _, out _, out _)) tempPath = null;
                }
                else if (ext == ".pawtpl")
                {
                    if (!AudioSystemV3Helper.ExtractAudioSystemStatus(FilePath, out tempPath, out _, out _)) tempPath = null;
                }
                else tempPath = null;
                if (tempPath != null)
                {
                    string destFileName = Path.Combine(Path.GetDirectoryName(tempPath), IMAGE_DEFAULT_NAME);
                    // Tries the 7-Zip helper first and falls back to the SharpZipLib helper when
                    // it returns false. The result is then looked for as preview.png in the
                    // directory of the extracted archive.
                    if (!SevenZipHelper.ExtractFile(tempPath, IMAGE_DEFAULT_NAME)) SharpZipLibHelper.ExtractFile(tempPath, IMAGE_DEFAULT_NAME);
                    if (File.Exists(destFileName))
                    {
                        try
                        {
                            File.Delete(imagePath);
                            File.Move(destFileName, imagePath);
                            // Copying the template's write time onto the image lets the staleness
                            // check treat the image as current next time.
                            File.SetLastWriteTimeUtc(imagePath, File.GetLastWriteTimeUtc(FilePath));
                        }
                        catch
                        {
                        }
                    }
                }
            }
            if (!File.Exists(imagePath)) DalroVio.Windows.IO.File.CopyResource("pack://application:,,,/Armonia.UI.Views;component/Resources/Images/missingpreview.png", imagePath);
            ImagePath = imagePath;
        }
        #endregion
    }
}
