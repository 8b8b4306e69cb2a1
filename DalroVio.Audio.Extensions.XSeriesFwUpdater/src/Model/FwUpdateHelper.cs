/*
 * Checks a remote firmware feed and downloads the firmware files it lists, reporting each outcome
 * through events rather than return values. CheckUpdateFileAsync resolves the feed host, downloads
 * the feed into a temporary directory, then decrypts and parses it into a list of FwVersionDetails
 * raised through CheckCompleted. DoDownloadAsync starts one FirmwareDownloadClient per listed
 * firmware and records each target path in m_lastDownloadedFiles by model. Their progress and
 * completion events are relayed as DownloadProgress and DownloadCompleted, after an MD5 check
 * against the feed checksum and, for .bin files, decryption into a .dec.bin file beside the
 * download.
 */
using FirmwareAutoUpdateFeedCommon;
using ICSharpCode.SharpZipLib.Zip;
using DalroVio.PrivateSecurity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace DalroVio.Audio.Extensions.XSeriesFwUpdater.Model
{
    public class FwUpdateHelper
    {

        public delegate void CheckCompletedHandler(FwUpdateHelper obj, CheckCompletedEventArgs e);
        public delegate void DownloadCompletedHandler(FwUpdateHelper obj, DownloadCompletedEventArgs e);
        public delegate void DownloadProgressHandler(FwUpdateHelper obj, DownloadProgressEventArgs e);

        public class CheckCompletedEventArgs : EventArgs
        {
            public bool Success;
            public bool UpdateAvailable;
            public List<FwVersionDetails> VersionsAvailable;
        }

        public class DownloadCompletedEventArgs : EventArgs
        {
            public string Model;
            public bool Success;
            public string FilePath;
        }

        public class DownloadProgressEventArgs : EventArgs
        {
            public string Model;
            public int Percentage;
        }

        public event CheckCompletedHandler CheckCompleted;
        public event DownloadCompletedHandler DownloadCompleted;
        public event DownloadProgressHandler DownloadProgress;

        /// <summary>
        /// Path of the feed file from the latest CheckUpdateFileAsync call;
        /// webClient_FeedDownloadCompleted reads it, so it is assigned before the download is
        /// started.
        /// </summary>
        private string m_lastDownloadedFeed = null;
        /// <summary>
        /// Maps a model name to the local path its firmware is downloaded to; DoDownloadAsync
        /// writes it and the completion handler reads it, and a second download for the same model
        /// overwrites the entry.
        /// </summary>
        private Dictionary<string, string> m_lastDownloadedFiles = null;

        public FwUpdateHelper()
        {
            m_lastDownloadedFiles = new Dictionary<string, string>();
        }

        /// <summary>
        /// Reachability is approximated by resolving the URL's host through DNS, and any exception
        /// from the lookup yields false. The Uri constructor sits outside the try, so a malformed
        /// URL throws to the caller instead.
        /// </summary>
        private bool CheckConnection(String url)
        {
            Uri uri = new Uri(url);
            try
            {
                var host = System.Net.Dns.GetHostEntry(uri.Host);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The result arrives only through CheckCompleted; when the host does not resolve, the
        /// event is raised synchronously with Success false before this method returns.
        /// </summary>
        public void CheckUpdateFileAsync(string updateFeedUrl)
        {
            if (CheckConnection(updateFeedUrl))
            {
                var webDownloadClient = new WebClient();
                webDownloadClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(webClient_FeedDownloadCompleted);
                // The feed keeps its URL file name inside a fresh temporary directory, e.g. a URL
                // ending in "/feed.xml" is saved as feed.xml in that directory.
                m_lastDownloadedFeed = System.IO.Path.Combine(DalroVio.IO.Directory.CreateTemporaryDirectory(), System.IO.Path.GetFileName(updateFeedUrl));
                webDownloadClient.DownloadFileAsync(new Uri(updateFeedUrl), m_lastDownloadedFeed);
            }
            else
            {
                if (CheckCompleted != null)
                {
                    CheckCompleted(this, new CheckCompletedEventArgs
                    {
                        Success = false,
                        UpdateAvailable = false,
                        VersionsAvailable = null
                    });
                }
            }
        }
        /// <summary>
        /// A transfer error, a cancellation and an exception while decrypting or parsing are all
        /// reported the same way, as Success false with no versions.
        /// </summary>
        private void webClient_FeedDownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                if (e.Error == null && !e.Cancelled)
                {
                    Stream outStream = new MemoryStream();
                    FileStream fs = new FileStream(m_lastDownloadedFeed, FileMode.Open);
                    // outStream is passed by ref, so GetFromStream parses whatever stream
                    // Cypher.Decrypt leaves in that variable.
                    Cypher.Decrypt(fs, ref outStream);
                    var fwFeed = FwVersionDetails.GetFromStream(outStream);
                    fs.Close();
                    outStream.Close();

                    // UpdateAvailable is set true whenever the feed parses, even if the returned
                    // list is empty; no version comparison happens here.
                    if (CheckCompleted != null)
                    {
                        CheckCompleted(this, new CheckCompletedEventArgs
                        {
                            Success = true,
                            UpdateAvailable = true,
                            VersionsAvailable = fwFeed
                        });
                    }
                }
                else
                {
                    if (CheckCompleted != null)
                    {
                        CheckCompleted(this, new CheckCompletedEventArgs
                        {
                            Success = false,
                            UpdateAvailable = false,
                            VersionsAvailable = null
                        });
                    }
                }
            }
            catch
            {
                if (CheckCompleted != null)
                {
                    CheckCompleted(this, new CheckCompletedEventArgs
                    {
                        Success = false,
                        UpdateAvailable = false,
                        VersionsAvailable = null
                    });
                }
            }
        }


        /// <summary>
        /// Converts a per-file client's progress into the helper's own event args; Model tells
        /// which of several concurrent downloads moved.
        /// </summary>
        private void fwDownloadClient_DownloadProgressChanged(object sender, FirmwareDownloadClient.DownloadFwProgressEventArgs e)
        {
            if (DownloadProgress != null)
            {
                DownloadProgress(this, new DownloadProgressEventArgs
                {
                    Model = e.Model,
                    Percentage = e.Percentage
                });
            }
        }

        /// <summary>
        /// The local path is looked up by model rather than taken from e.FilePath; a model missing
        /// from the dictionary would throw KeyNotFoundException here.
        /// </summary>
        private void fwDownloadClient_DownloadFileCompleted(object sender, FirmwareDownloadClient.DownloadFwCompletedEventArgs e)
        {
            var isValid = false;
            var actualFilename = m_lastDownloadedFiles[e.Model];
            // The feed checksum is upper-cased before an ordinal comparison, so CalculateMD5 must
            // return upper-case hex for a match, e.g. a feed value "ab12" is compared as "AB12".
            if (e.IsValid && string.Equals(Cypher.CalculateMD5(actualFilename), e.CheckSum.ToUpper()))
            {
                // The comparison is case-sensitive, so only a lowercase ".bin" extension is
                // decrypted; any other file is reported under its downloaded path unchanged.
                if (System.IO.Path.GetExtension(actualFilename) == ".bin")
                {
                    actualFilename = DecryptFile(e.Model, actualFilename, System.IO.Path.GetDirectoryName(actualFilename));
                }
                // DecryptFile returns an empty string when decryption reports failure and null on
                // an exception; both make the download invalid, and that value is still passed on
                // as FilePath.
                isValid = !string.IsNullOrEmpty(actualFilename);
            }

            if (DownloadCompleted != null)
            {
                DownloadCompleted(this, new DownloadCompletedEventArgs
                {
                    Model = e.Model,
                    Success = isValid,
                    FilePath = actualFilename
                });
            }
        }
        /// <summary>
        /// Extracts every file entry into outFolder with its relative path and returns the path of
        /// the first entry ending in ".bin" in archive order, or an empty string if none does.
        /// Exceptions propagate after the finally block closes the archive.
        /// </summary>
        private string ExtractZipFile(string fileName, string outFolder)
        {
            String firmwareFilePath = String.Empty;
            ZipFile zf = null;
            string filepath = String.Empty;

            try
            {
                FileStream fs = File.OpenRead(fileName);
                zf = new ZipFile(fs);
                foreach (ZipEntry zipEntry in zf)
                {
                    if (!zipEntry.IsFile)
                        continue;// Ignore directories
                    String entryFileName = zipEntry.Name;
                    byte[] buffer = new byte[4096];
                    Stream zipStream = zf.GetInputStream(zipEntry);

                    filepath = Path.Combine(outFolder, entryFileName);

                    // The empty-string test keeps the first .bin entry; later .bin entries are
                    // still extracted but not returned.
                    if (Path.GetExtension(filepath) == ".bin" && firmwareFilePath == "")
                    {
                        firmwareFilePath = filepath;
                    }

                    // Entry names may contain folders, e.g. "fw/main.bin" needs outFolder\fw to
                    // exist before File.Create can write into it.
                    string directoryName = Path.GetDirectoryName(filepath);
                    if (directoryName.Length > 0)
                    {
                        Directory.CreateDirectory(directoryName);
                    }

                    using (FileStream streamWriter = File.Create(filepath))
                    {
                        ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
            }
            finally
            {
                if (zf != null)
                {
                    // Making the ZipFile own its stream lets Close also close the FileStream
                    // opened for it.
                    zf.IsStreamOwner = true;
                    zf.Close();
                }
            }

            return firmwareFilePath;
        }

        /// <summary>
        /// Writes the decrypted firmware into outFolder under the source name with its extension
        /// replaced by ".dec.bin", e.g. "fw_1.2.bin" becomes "fw_1.2.dec.bin" and "fw" becomes
        /// "fw.dec.bin". Returns that path on success, an empty string when DecryptFirmware returns
        /// false and null on any exception.
        /// </summary>
        private string DecryptFile(string model, string fileName, string outFolder)
        {
            string file = Path.GetFileName(fileName);
            string extension = Path.GetExtension(file);
            // The extension is always a suffix of the name, so its last occurrence marks where it
            // starts; in "a.bin.bin" the index is 5, not 1.
            int indice = extension != null && extension != ""? file.LastIndexOf(extension) : -1;
            string firmwareFilePath = string.Empty;

            try
            {
                // Creates the parent of outFolder rather than outFolder itself; from the
                // completion handler, outFolder is the folder already holding the downloaded file.
                string directoryName = System.IO.Path.GetDirectoryName(outFolder);
                if (directoryName.Length > 0)
                {
                    Directory.CreateDirectory(directoryName);
                }

                string fileDecPath = System.IO.Path.Combine(
                            outFolder,
                            indice >= 0 ? file.Remove(indice, extension.Length).Insert(indice, ".dec.bin") : file + ".dec.bin"); 

                bool isValid = false;                
                isValid = DalroVio.PrivateSecurity.Cypher.DecryptFirmware(model, fileName, fileDecPath);

                if (isValid)
                {
                    firmwareFilePath = fileDecPath;
                }
            }
            catch
            {
                return null;
            }

            return firmwareFilePath;
        }

        /// <summary>
        /// Each listed firmware gets exactly one DownloadCompleted: immediately when its host does
        /// not resolve, otherwise when its own download finishes. Downloads run concurrently, each
        /// in its own temporary directory; an empty list raises nothing.
        /// </summary>
        public void DoDownloadAsync(List<FwVersionDetails> firmwares)
        {
            string filename = String.Empty;
            foreach (var fw in firmwares)
            {
                if (CheckConnection(fw.FileUri))
                {
                    filename = System.IO.Path.Combine(DalroVio.IO.Directory.CreateTemporaryDirectory(), System.IO.Path.GetFileName(fw.FileUri));
                    // The path is registered before the download starts so the completion handler
                    // can find it by model.
                    m_lastDownloadedFiles[fw.Model] = filename;
                    var fwDownloadClient = new FirmwareDownloadClient(this, fw, filename);
                    fwDownloadClient.DownloadProgress += new FirmwareDownloadClient.DownloadProgressHandler(fwDownloadClient_DownloadProgressChanged);
                    fwDownloadClient.DownloadCompleted += new FirmwareDownloadClient.DownloadCompletedHandler(fwDownloadClient_DownloadFileCompleted);
                    fwDownloadClient.DownloadAsync();
                }
                else
                {
                    if (DownloadCompleted != null)
                    {
                        DownloadCompleted(this, new DownloadCompletedEventArgs
                        {
                            FilePath = "",
                            Model = fw.Model,
                            Success = false
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Wraps one WebClient transfer for one FwVersionDetails and translates its events, tagging
        /// them with the model and the feed checksum.
        /// </summary>
        protected class FirmwareDownloadClient
        {

            public System.Net.WebClient WebDownloadClient { get; set; }
            public FwVersionDetails Version { get; set; }
            public string Filename { get; set; }
            public delegate void DownloadCompletedHandler(FirmwareDownloadClient obj, DownloadFwCompletedEventArgs e);
            public delegate void DownloadProgressHandler(FirmwareDownloadClient obj, DownloadFwProgressEventArgs e);

            public class DownloadFwCompletedEventArgs : EventArgs
            {
                public string Model;
                public string CheckSum;
                public bool IsValid;
                public string FilePath;
            }

            public class DownloadFwProgressEventArgs : EventArgs
            {
                public string Model;
                public int Percentage;
            }

            public event DownloadCompletedHandler DownloadCompleted;
            public event DownloadProgressHandler DownloadProgress;

            private void webClient_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
            {
                if (DownloadProgress != null)
                {
                    DownloadProgress(this, new DownloadFwProgressEventArgs
                    {
                        Model = Version.Model,
                        Percentage = e.ProgressPercentage
                    });
                }
            }
            /// <summary>
            /// IsValid reflects only whether the transfer finished without error or cancellation;
            /// the checksum is checked by the helper.
            /// </summary>
            private void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
            {
                if (DownloadCompleted != null)
                {
                    DownloadCompleted(this, new DownloadFwCompletedEventArgs
                    {
                        Model = Version.Model,
                        FilePath = Filename,
                        CheckSum = Version.CheckSum,
                        IsValid = e.Error == null && !e.Cancelled
                    });
                }
            }
            /// <summary>
            /// Event handlers are attached here so they are in place before DownloadAsync starts
            /// the transfer.
            /// </summary>
            public FirmwareDownloadClient(FwUpdateHelper updateHelper, FwVersionDetails version, string filename)
            {
                this.Version = version;
                this.Filename = filename;
                this.WebDownloadClient = new WebClient();
                this.WebDownloadClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
                this.WebDownloadClient.DownloadFileCompleted += new AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
            }

            public void DownloadAsync()
            {
                this.WebDownloadClient.DownloadFileAsync(new Uri(Version.FileUri), Filename);
            }
        }
    }
}
