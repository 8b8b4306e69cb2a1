using DalroVio.BaseImplementations;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.PrivateSecurity;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;

namespace DalroVio.SpeakerPreset
{
    /// <summary>
    /// Manages the read of data from a spk file providing the dictionary containing the device settings. Is abstracted to all different types of preset since shares just some common code.
    /// </summary>
    public abstract class BaseSpkFileReader : DisposableBase
    {
        private readonly IReadOnlyCollection<string> m_headerProperties;
        private readonly bool m_isPlainText;
        private readonly bool m_leaveOpen;
        private readonly IReadOnlyCollection<string> m_otherProperties;
        private readonly Stream m_stream;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSpkFileReader"/> class.
        /// </summary>
        /// <param name="stream">The stream of the file.</param>
        /// <param name="leaveOpen">If the uderlying stream must stay open at disposal.</param>
        /// <param name="isPlainText">if set to <see langword="true" /> [is plain text].</param>
        /// <param name="headerProperties">The properties, that must be read from first section of the header of the stream.</param>
        /// <param name="otherProperties">The properties, that must be the follow the header the stream.</param>
        protected BaseSpkFileReader(Stream stream, bool leaveOpen, bool isPlainText, IReadOnlyCollection<string> headerProperties, IReadOnlyCollection<string> otherProperties)
        {
            m_leaveOpen = leaveOpen;
            m_stream = stream;
            m_isPlainText = isPlainText;
            m_headerProperties = headerProperties;
            m_otherProperties = otherProperties;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSpkFileReader"/> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="isPlainText">if set to <see langword="true" /> [is plain text].</param>
        /// <param name="headerProperties">The properties, that must be read from first section of the header of the stream.</param>
        /// <param name="otherProperties">The other properties.</param>
        protected BaseSpkFileReader(string filePath, bool isPlainText, IReadOnlyCollection<string> headerProperties, IReadOnlyCollection<string> otherProperties) : this(File.OpenRead(filePath), false, isPlainText, headerProperties, otherProperties)
        {
        }

        /// <summary>
        /// Blank lines and keys that are neither header nor other properties are skipped. Only the
        /// first occurrence of a key is kept, so a later duplicate line never overrides it.
        /// </summary>
        private void __ReadLine(string line, Dictionary<string, string> status)
        {
            if (string.IsNullOrEmpty(line)) return;


            // A non-empty line without ';' makes the split throw, which aborts the whole read
            // through the catch in TryRead.
            var (key, value) = __Split(line);
            if (status.ContainsKey(key)) return;
            // Both the header and the other property sets are accepted here; the reader does not
            // enforce that header keys come first.
            if (!(m_headerProperties.Contains(key) || m_otherProperties.Contains(key))) return;
            status.Add(key, value);
        }

        /// <summary>
        /// Expects the writer's "key;value;" form. The last character of the line is dropped as the
        /// trailing ';', so "name;Foo;" gives key "name" and value "Foo".
        /// </summary>
        private static KeyValuePair<string, string> __Split(string line)
        {
            var index = line.IndexOf(';');

            var key = line[..index];
            // A line that is exactly "key;" gives a negative length and throws.
            var value = line.Substring(index + 1, line.Length - index - 2);

            return new KeyValuePair<string, string>(key, value);
        }

        /// <inheritdoc />
        protected override void DisposeManagedResources()
        {
            // When leaveOpen is set, the caller keeps ownership of the stream and must dispose it.
            if (!m_leaveOpen)
            {
                m_stream.Dispose();
            }

            base.DisposeManagedResources();
        }

        /// <summary>
        /// Read the contents of the underlying stream.
        /// </summary>
        /// <param name="data">The read data</param>
        /// <returns><see langword="true"/> if the read data is correct; otherwise <see langword="false"/></returns>
        public bool TryRead([MaybeNullWhen(false)] out Dictionary<string, string> data)
        {
            // Invariant culture is set for the duration of the read and restored in finally. This
            // keeps number formats on this thread consistent with the writer.
            var currentCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            MemoryStream? memoryStream = null;
            GZipStream? gZipStream = null;
            StreamReader? streamReader = null;

            try
            {
                // Plain text is read straight from the source stream. Otherwise the whole stream
                // is decrypted into memory and then gunzipped.
                if (m_isPlainText)
                {
                    streamReader = new StreamReader(m_stream, leaveOpen: true);
                }
                else
                {
                    memoryStream = new MemoryStream();
                    // leaveOpen is true so that disposing the gzip stream does not dispose the
                    // memory stream. Each one is disposed on its own in finally.
                    gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress, true);
                    streamReader = new StreamReader(gZipStream);

                    // Decryption fills the memory stream before any read happens. The readers
                    // above are lazy, so building them first is harmless.
                    FlexaCrypto.Decrypt(m_stream, memoryStream);
                    // Rewind so decompression starts at the first decrypted byte.
                    memoryStream.Position = 0;
                }

                var status = new Dictionary<string, string>();

                string? line;
                while ((line = streamReader.ReadLine()) != null)
                {
                    __ReadLine(line, status);
                }

                // Subclasses may both check and modify the dictionary here.
                if (!ValidateData(status))
                {
                    data = null;
                    return false;
                }

                data = status;
                return true;
            }
            catch (Exception e)
            {
                // Any failure, including decrypt, gzip or parse errors, is logged and reported as
                // false rather than thrown.
                LogManager.WriteError(e.GetLogMessage());
                data = null;
                return false;
            }
            finally
            {
                // Disposal runs outer to inner. The source stream is left alone here and is
                // released only by DisposeManagedResources.
                streamReader?.Dispose();
                gZipStream?.Dispose();
                memoryStream?.Dispose();

                Thread.CurrentThread.CurrentCulture = currentCulture;
            }
        }

        /// <summary>
        /// Tells if the readed data is valid.
        /// </summary>
        /// <param name="data">The read data</param>
        /// <returns><see langword="true"/> if all the required key are inside the preset.; otherwise <see langword="false"/></returns>
        protected abstract bool ValidateData(Dictionary<string, string> data);
    }
}
