using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Globalization;
using DalroVio.Audio.Entities;

namespace DalroVio.Audio.Entities.Status
{
	using PrivateSecurity;
	using System.IO.Compression;

	/// <summary>
	/// Serializes a speaker in a stream
	/// </summary>
	public class SpeakerV2Writer : IDisposable
	{
		#region Fields&Propreties ===========================================================================
		private StreamWriter m_StreamWriter;
		/// <summary>
		/// Becomes true once every header property has been written; WriteEntries throws if it is
		/// still false after the header pass.
		/// </summary>
		private bool m_IsHeaderWritten;
		private int m_HeaderPropertiesWritten;

		
		/// <summary>
		/// Pipeline: StreamWriter into GZip into MemoryStream. Flush then encrypts the memory
		/// buffer into the file.
		/// </summary>
		private GZipStream m_GZipStream = null;
		private FileStream m_FileStream = null;
		private MemoryStream m_MemoryStream = null;
		private bool m_IsFlushed = false;
		private IReadOnlyCollection<string> m_headerProperties;
		private IReadOnlyCollection<string> m_otherProperties;

		#endregion ==========================================================================================

		#region Constructors =================================================================================

		/// <summary>
		/// Instantiate a new SpeakerSerializer for serializing any speaker type in a new file. 
		/// </summary>
		public SpeakerV2Writer(string path)
			: this(path, SpeakerV2Common.HEADER_PROPERTIES, SpeakerV2Common.OTHER_PROPERTIES)
		{ }

		/// <summary>
		/// Instantiate a new SpeakerSerializer for serializing any speaker type in a new file. 
		/// </summary>
		/// <param name="path">The path of the file to save the speaker into</param>
		/// <param name="headerProperties">The set of properties that belongs to the speaker header</param>
		/// <param name="otherProperties">The set of properties that belongs to the speaker model</param>
		internal SpeakerV2Writer(string path, IReadOnlyCollection<string> headerProperties, IReadOnlyCollection<string> otherProperties)
		{
			this.m_headerProperties = headerProperties;
			this.m_otherProperties = otherProperties;

			// FileMode.Create truncates an existing file here at construction, before any entry is
			// written.
			m_FileStream = new FileStream(path, FileMode.Create);
			m_MemoryStream = new MemoryStream();

			// leaveOpen lets Flush close the GZipStream and still read the compressed bytes from
			// m_MemoryStream.
			m_GZipStream = new GZipStream(m_MemoryStream, CompressionMode.Compress, true);
			m_StreamWriter = new StreamWriter(m_GZipStream);

			m_IsHeaderWritten = false;
			m_HeaderPropertiesWritten = 0;
		}
		/// <summary>
		/// The finalizer does not flush: the managed streams may already have been finalized.
		/// </summary>
		~SpeakerV2Writer()
		{
		}

		#endregion =============================================================================================


		#region Methods ================================================================================================
		/// <summary>
		/// Writes the speaker entries to the <see cref="FileStream"/> it has been initialized with.
		/// </summary>
		public void WriteEntries(Dictionary<string, string> speakerDict)
		{
			// Works on a copy so the bad-character replacement never changes the caller's
			// dictionary.
			speakerDict = speakerDict.ToDictionary(x => x.Key, x => x.Value);
			SpeakerV2Common.ReplaceBadCharsInStatusDictionary(false, speakerDict);
			var currentCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

			// Header keys are written first, in m_headerProperties order, so they form the top
			// block of the file.
			foreach (string headerProperty in m_headerProperties)
				if (speakerDict.ContainsKey(headerProperty))
					__Write(headerProperty, speakerDict[headerProperty]);

			// Every header property must be present in the dictionary; otherwise this throws after
			// restoring the culture.
			if (!m_IsHeaderWritten)
			{
				Thread.CurrentThread.CurrentCulture = currentCulture;
				throw new System.IO.InvalidDataException($"Stream '{this.m_StreamWriter.BaseStream?.ToString()}' for speaker v2 has incomplete header!");
			}

			// Other keys follow in dictionary order. Keys in neither set are not written.
			foreach (string otherProperty in speakerDict.Keys)
				if(m_otherProperties.Contains(otherProperty))
					__Write(otherProperty, speakerDict[otherProperty]);
			Thread.CurrentThread.CurrentCulture = currentCulture;
		}
		/// <summary>
		/// Writes any unwritten buffered data to the stream or file
		/// </summary>
		public void Flush()
		{
			// After the first Flush all streams are closed, so every entry must be written before
			// it.
			if (m_IsFlushed)
				return;
			// The GZipStream must be closed before encryption so its final block reaches the
			// memory stream.
			this.m_StreamWriter?.Flush();
			this.m_GZipStream?.Flush();
			this.m_StreamWriter?.Close();
			this.m_GZipStream?.Close();
			if (this.m_MemoryStream is not null)
			{
				// Rewinds so encryption reads the compressed data from its start.
				this.m_MemoryStream.Position = 0;
				FlexaCrypto.Encrypt(m_MemoryStream, m_FileStream);
			}
			this.m_MemoryStream?.Close();
			this.m_FileStream?.Close();
			this.m_IsFlushed = true;
		}

		/// <summary>
		/// Closes the underlying stream and flushes the remaining data
		/// </summary>
		public void Close()
		{
			this.Flush();
			this.m_otherProperties = null;
			this.m_headerProperties = null;
		}
		/// <summary>
		/// Writes the key-value pair to the stream and terminates it with the end line sequence. 
		/// </summary>
		private void __Write(string key, string value, string appendToEnd = null)
		{
			// The line "key;value;" plus newline matches the reader's __Split, which drops the
			// trailing ';'.
			string endLine = (appendToEnd == null) ? Environment.NewLine : appendToEnd;
			//remove any new line for a more safe way to store strings in the file
			string safeValue = value.Replace("\n", "").Replace("\r", "").Replace("\r\n", "");
			this.m_StreamWriter.Write(key);
			this.m_StreamWriter.Write(";");
			this.m_StreamWriter.Write(safeValue);
			this.m_StreamWriter.Write(";");
			this.m_StreamWriter.Write(endLine);

			if (m_IsHeaderWritten)
				return;

			// FILE_VERSION counts even when it is not in the header set. When the count reaches
			// the header set's size, a blank separator line is written; the reader skips it.
			if (this.m_headerProperties.Contains(key) ||
				key == "FILE_VERSION")
			{
				this.m_HeaderPropertiesWritten++;
				if (this.m_HeaderPropertiesWritten == this.m_headerProperties.Count)
				{
					this.m_StreamWriter.Write(Environment.NewLine);
					this.m_IsHeaderWritten = true;
				}
			}
		}
		/// <summary>
		/// Disposes unmanaged resources and closes the <see cref="StreamWriter"/> flusing remaining 
		/// data to the internal stream
		/// </summary>
		public void Dispose()
		{
			this.Close();
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
