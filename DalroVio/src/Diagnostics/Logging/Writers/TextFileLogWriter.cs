using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DalroVio.Diagnostics.Logging.Writers
{
    /// <summary>
    /// Appends messages as text lines ("timestamp [type] text") to a file. When the file grows past
    /// <see cref="CompressionThreshold" /> bytes it is moved into a zip archive beside it, named
    /// after the file and the time of compression, and a new file is started.
    /// </summary>
    public class TextFileLogWriter : BaseFileLogWriter, IFileLogWriter
    {
        /// <summary>
        /// Defaults to all message types, a 2048 byte threshold and a 5 second time threshold.
        /// </summary>
        public TextFileLogWriter(string path)
            : this(path, LogMessageFilter.All, 2048, TimeSpan.FromSeconds(5))
        { }

        public TextFileLogWriter(string path, LogMessageFilter filter, int minSizeThreshold, TimeSpan maxTimeThreshold)
            : base(path, filter, minSizeThreshold, maxTimeThreshold)
        { }

        /// <summary>
        /// Size in bytes above which the file is compressed and restarted; 0 or less never
        /// compresses.
        /// </summary>
        public long CompressionThreshold { get; set; }

        public string DirectoryPath => System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)) ?? string.Empty;

        protected override int GetByteSize(LogMessage message)
        {
            return Encoding.UTF8.GetByteCount(message.ToString(true, true)) + Environment.NewLine.Length;
        }

        protected override void OnDoWrite(IEnumerable<LogMessage> messages)
        {
            Directory.CreateDirectory(DirectoryPath);

            using (var fileStream = new FileStream(Path, FileMode.Append, FileAccess.Write, FileShare.Read))
            using (var writer = new StreamWriter(fileStream, new UTF8Encoding(false)))
            {
                foreach (var message in messages)
                    writer.WriteLine(message.ToString(true, true));
            }

            if (CompressionThreshold > 0 && new FileInfo(Path).Length > CompressionThreshold)
                compress();
        }

        private void compress()
        {
            var name = System.IO.Path.GetFileNameWithoutExtension(Path);
            var zipPath = System.IO.Path.Combine(DirectoryPath, $"{name}_{DateTime.Now:yyyyMMdd_HHmmss}.zip");

            if (SharpZipLibHelper.CompressFiles(new[] { Path }, zipPath))
                File.Delete(Path);
        }
    }
}
