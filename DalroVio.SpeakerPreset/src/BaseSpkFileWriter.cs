using DalroVio.BaseImplementations;
using DalroVio.PrivateSecurity;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;

namespace DalroVio.SpeakerPreset
{
    /// <summary>
    /// Manages the write of data into a spk file providing an interface for writing presets. Is abstracted to all different types of speaker preset since share just some common code.
    /// </summary>
    public abstract class BaseSpkFileWriter : DisposableBase
    {
        /// <summary>
        /// Output is buffered in memory and compressed there. It reaches the destination,
        /// encrypted, only on Flush.
        /// </summary>
        private readonly Stream m_destinationStream;
        private readonly GZipStream m_gZipStream;
        private readonly IReadOnlyCollection<string> m_headerProperties;
        private readonly bool m_leaveOpen;
        private readonly MemoryStream m_memoryStream;
        private readonly IReadOnlyCollection<string> m_otherProperties;
        private readonly StreamWriter m_streamWriter;
        /// <summary>
        /// Counts header keys written until all are present. After that, one blank line separates
        /// the header from the other properties.
        /// </summary>
        private int m_headerPropertiesWritten;
        private bool m_isFlushed;
        private bool m_isHeaderWritten;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSpkFileWriter"/> class.
        /// </summary>
        /// <param name="path">The path of the file.</param>
        /// <param name="headerProperties">The properties, that must be written on the first section of the header of the file.</param>
        /// <param name="otherProperties">The properties, that must be written after header of the file.</param>
        protected BaseSpkFileWriter(string path, IReadOnlyCollection<string> headerProperties, IReadOnlyCollection<string> otherProperties) : this(File.Create(path), false, headerProperties, otherProperties)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSpkFileWriter"/> class.
        /// </summary>
        /// <param name="destination">The destination.</param>
        /// <param name="leaveOpen">If the underlying stream must stay open after disposal.</param>
        /// <param name="headerProperties">The properties, that must be read from first section of the header of the file.</param>
        /// <param name="otherProperties">The properties, that must be written after header of the file.</param>
        protected BaseSpkFileWriter(Stream destination, bool leaveOpen, IReadOnlyCollection<string> headerProperties, IReadOnlyCollection<string> otherProperties)
        {
            m_isFlushed = false;
            m_headerProperties = headerProperties;
            m_otherProperties = otherProperties;
            m_leaveOpen = leaveOpen;
            m_destinationStream = destination;

            m_memoryStream = new MemoryStream();
            // leaveOpen is true so that closing the gzip stream in Flush does not close the memory
            // stream before it is encrypted.
            m_gZipStream = new GZipStream(m_memoryStream, CompressionMode.Compress, true);
            m_streamWriter = new StreamWriter(m_gZipStream);

            m_isHeaderWritten = false;
            m_headerPropertiesWritten = 0;
        }

        private void __Write(string key, string value, string? appendToEnd = null)
        {
            // Each entry becomes "key;value;" plus a newline. The reader relies on the trailing
            // ';' to find the end of the value.
            var toWrite = appendToEnd ?? Environment.NewLine;

            // Line breaks are stripped so that a value can never split into several lines on read.
            var safeValue = value.Replace("\n", "").Replace("\r", "").Replace("\r\n", "");
            m_streamWriter.Write(key);
            m_streamWriter.Write(";");
            m_streamWriter.Write(safeValue);
            m_streamWriter.Write(";");
            m_streamWriter.Write(toWrite);

            // A header key written more than once still raises the count, which can end the header
            // early.
            if (m_isHeaderWritten) return;

            if (!m_headerProperties.Contains(key)) return;
            m_headerPropertiesWritten++;

            if (m_headerPropertiesWritten != m_headerProperties.Count) return;
            m_streamWriter.Write(Environment.NewLine);
            m_isHeaderWritten = true;
        }

        /// <inheritdoc />
        protected override void DisposeManagedResources()
        {
            // Disposal flushes, so anything written and never flushed is still encrypted to the
            // destination.
            Close();
            base.DisposeManagedResources();
        }

        /// <summary>
        /// Closes the write and release all the underlying stream if not instructed otherwise.
        /// </summary>
        public void Close()
        {
            // Close is just Flush; the writer cannot be used for further writes afterwards.
            Flush();
        }

        /// <summary>
        /// Writes the data to the underlying stream.
        /// </summary>
        public void Flush()
        {
            // Flush works only once, because it closes the writer and the gzip stream. Later calls
            // do nothing.
            if (m_isFlushed) return;

            m_streamWriter.Flush();
            m_gZipStream.Flush();

            // Closing the gzip stream writes the gzip footer. Without it, the compressed data in
            // memory is incomplete and cannot be decompressed on read.
            m_streamWriter.Close();
            m_gZipStream.Close();

            // Rewind so that encryption reads the compressed data from the start.
            m_memoryStream.Position = 0;
            FlexaCrypto.Encrypt(m_memoryStream, m_destinationStream);
            m_memoryStream.Close();

            if (!m_leaveOpen)
            {
                m_destinationStream.Close();
            }

            m_isFlushed = true;
        }

        /// <summary>
        /// Writes one preset to the stream.
        /// </summary>
        /// <param name="speakerDict">The preset.</param>
        /// <exception cref="System.IO.InvalidDataException">
        /// Stream '{m_streamWriter.BaseStream}' for speaker v2 has incomplete header!
        /// </exception>
        public void Write(Dictionary<string, string> speakerDict)
        {
            var currentCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            try
            {
                // The input is copied so that PrepareToWrite does not change the caller's
                // dictionary.
                speakerDict = speakerDict.ToDictionary(x => x.Key, x => x.Value);
                PrepareToWrite(speakerDict);

                // Header keys are written in the order of the header collection, ahead of
                // everything else.
                foreach (var headerProperty in m_headerProperties)
                {
                    if (!speakerDict.TryGetValue(headerProperty, out var value))
                    {
                        continue;
                    }

                    __Write(headerProperty, value);
                }

                // All header keys must be present at the first Write. Otherwise this throws, and
                // the stream already holds the header keys that were written.
                if (!m_isHeaderWritten)
                {
                    throw new InvalidDataException($"Stream '{m_streamWriter.BaseStream}' for speaker v2 has incomplete header!");
                }

                // Keys not in the other properties, and header keys, are skipped here, so each key
                // is written only once.
                foreach (var key in speakerDict.Keys)
                {
                    if (!m_otherProperties.Contains(key))
                    {
                        continue;
                    }

                    __Write(key, speakerDict[key]);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = currentCulture;
            }
        }

        /// <summary>
        /// Prepares the passed preset to write.
        /// </summary>
        /// <param name="preset">The preset.</param>
        protected abstract void PrepareToWrite(Dictionary<string, string> preset);
    }
}
