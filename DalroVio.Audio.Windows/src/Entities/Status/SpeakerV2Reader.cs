namespace DalroVio.Audio.Entities.Status
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Threading;
	using System.Globalization;

	using BaseImplementations;
	using Diagnostics.Logging;
	using Extensions;
	using DalroVio.Extensions;
	using PrivateSecurity;
	using System.IO.Compression;
	/// <summary>
	/// Reads a v2 spk file, serialized as key-value pairs separated by ';'. 
	/// </summary>
	public class SpeakerV2Reader : DisposableBase
	{
		#region Fields&Properties ==========================================================================
		/// <summary>
		/// Keys outside these two collections are dropped while reading.
		/// </summary>
		private IReadOnlyCollection<string> m_headerProperties;
		private IReadOnlyCollection<string> m_otherProperties;
		private readonly Stream m_stream;

		#endregion ========================================================================================

		#region Constructor =======================================================================================


		/// <summary>
		/// Instantiate a new SpeakerReader by passing the <see cref="Stream"/> that contains the speaker data.
		/// </summary>
		private SpeakerV2Reader(Stream stream) : this(stream, SpeakerV2Common.HEADER_PROPERTIES, SpeakerV2Common.OTHER_PROPERTIES)
		{ }
		/// <summary>
		/// Instantiate a new SpeakerReader by passing the <see cref="Stream"/> that contains the speaker data.
		/// </summary>
		private SpeakerV2Reader(Stream stream, IReadOnlyCollection<string> headerProperties, IReadOnlyCollection<string> otherProperties)
		{
			m_stream = stream;
			this.m_headerProperties = headerProperties;
			this.m_otherProperties = otherProperties;
		}

		#endregion ================================================================================================

		#region Methods ===========================================================================================
		/// <summary>
		/// Blank lines are skipped, including the one the writer puts after the header. The first
		/// occurrence of a key wins, and later duplicates are ignored.
		/// </summary>
		private void __ReadLine(string line, Dictionary<string, string> status)
		{
			if (string.IsNullOrEmpty(line))
				return;
			var (key, value) = __Split(line);

			if (!status.ContainsKey(key) && (m_headerProperties.Contains(key) || m_otherProperties.Contains(key)))
				status.Add(key, value);

		}
		/// <summary>
		/// Lines have the form "key;value;". The key ends at the first ';' and the value drops the
		/// final character, which is the trailing ';'. For example, "FILE_VERSION;7;" gives key
		/// "FILE_VERSION" and value "7". A ';' inside the value is kept. A line with no ';', or
		/// with nothing after the key's ';', throws; the read loops catch that and return null for
		/// the whole file.
		/// </summary>
		private static KeyValuePair<string, string> __Split(string line)
		{
			int firstIndex = line.IndexOf(';');
			string key = line.Substring(0, firstIndex);
			string value = line.Substring(firstIndex + 1, line.Length - firstIndex - 2);
			return new KeyValuePair<string, string>(key, value);
		}
		/// <summary>
		/// m_stream is not closed here; it stays owned by whoever passed it in.
		/// </summary>
		protected override void DisposeManagedResources()
		{

			this.m_otherProperties = null;
			this.m_headerProperties = null;
			base.DisposeManagedResources();
		}
		/// <summary>
		/// Reads all the key-value pairs from the <see cref="Stream"/> and returns it as a <see cref="Dictionary{TKey, TValue}"/>
		/// </summary>
		/// <param name="stream">The Stream containing the speaker data</param>
		public static Dictionary<string, string> ReadEntries(Stream stream)
		{
			// The caller's stream is left open, because ReadEntries() reads it without closing it.
			using (var reader = new SpeakerV2Reader(stream))
				return reader.ReadEntries();
		}
		/// <summary>
		/// Reads all the key-value pairs from the <see cref="Stream"/> and returns it as a <see cref="Dictionary{TKey, TValue}"/>
		/// </summary>
		/// <param name="filePath">File path to the Stream containing the speaker data</param>
		public static Dictionary<string, string> ReadEntries(string filePath)
		{
			using var stream = File.OpenRead(filePath);
			return ReadEntries(stream);
		}
		/// <summary>
		/// Reads all the key-value pairs from the <see cref="Stream"/> and returns it as a <see cref="Dictionary{TKey, TValue}"/>
		/// </summary>
		/// <param name="stream">The Stream containing the speaker data</param>
		/// <param name="headerProperties">The collection of the speaker header properties</param>
		/// <param name="otherProperties">The collection of the other speaker properties</param>
		public static Dictionary<string, string> ReadEntries(Stream stream,
			IReadOnlyCollection<string> headerProperties,
			IReadOnlyCollection<string> otherProperties)
		{
			using (var reader = new SpeakerV2Reader(stream, headerProperties, otherProperties))
				return reader.ReadEntries();
		}
		/// <summary>
		/// Reads all the key-value entries from an uncompressed stream
		/// </summary>
		/// <param name="filePath">Path of the file to read</param>
		public static Dictionary<string, string> ReadEntriesFromUncompressed(string filePath)
		{
			using var stream = File.OpenRead(filePath);
			using var reader = new SpeakerV2Reader(stream);
			return reader.ReadEntriesFromUncompressed();
		}
		/// <summary>
		/// Reads all the key-value entries from an uncompressed stream
		/// </summary>
		/// <param name="filePath">Path of the file to read</param>
		public static Dictionary<string, string> ReadEntriesFromUncompressed(string filePath, 
			IReadOnlyCollection<string> headerProperties,
			IReadOnlyCollection<string> otherProperties)
		{
			using var stream = File.OpenRead(filePath);
			using var reader = new SpeakerV2Reader(stream, headerProperties, otherProperties);
			return reader.ReadEntriesFromUncompressed();
		}
		/// <summary>
		/// The StreamReader below closes m_stream, so this can run only once per reader. Plain text
		/// is read with no decryption or decompression, and unlike ReadEntries no CREATED_BY
		/// default is added.
		/// </summary>
		public Dictionary<string, string> ReadEntriesFromUncompressed()
		{
			// Invariant culture keeps the parsing and the "3" default independent of the user's
			// locale. Each return path restores the caller's culture.
			var currentCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			//used to store the status read from the current speaker
			Dictionary<string, string> status = new Dictionary<string, string>();
			using (StreamReader reader = new StreamReader(m_stream))
			{
				try
				{
					string curLine;
					while ((curLine = reader.ReadLine()) != null)
					{
						__ReadLine(curLine, status);
					}
				}
				catch (Exception e)
				{
					// Any read or split failure returns null rather than a partial dictionary.
					LogManager.WriteError(e.GetLogMessage());
					Thread.CurrentThread.CurrentCulture = currentCulture;
					return null;
				}
			}

			// Defaults apply only to keys absent from the file; values read from the file are
			// kept.
			if (!status.ContainsKey("speaker.0.applicationname"))
				status.Add("speaker.0.applicationname", "-");
			if (!status.ContainsKey("speaker.0.speakertype"))
				status.Add("speaker.0.speakertype", 3.ToString());

			// true marks the import direction; the writer passes false.
			SpeakerV2Common.ReplaceBadCharsInStatusDictionary(true, status);
			// A missing, non-integer or greater-than-7 FILE_VERSION rejects the whole file,
			// discarding the defaults just added. Any integer up to 7 passes.
			if (!status.ContainsKey("FILE_VERSION") ||
				!int.TryParse(status["FILE_VERSION"], out int fileVersion) ||
				fileVersion > 7)
			{
				status = null;
				LogManager.WriteWarning("Speaker preset is invalid due to missing file version or a too new file version");
			}
			Thread.CurrentThread.CurrentCulture = currentCulture;
			return status;

		}
		/// <summary>
		/// Reads all the key-value pairs from the stream and returns it as a <see cref="Dictionary{TKey, TValue}"/>
		/// </summary>
		public Dictionary<string, string> ReadEntries()
		{
			var currentCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			//used to store the status read from the current speaker

			Dictionary<string, string> status = new Dictionary<string, string>();
			// The file is decrypted into memory first and then gunzipped from there. leaveOpen
			// keeps memMex alive when the GZipStream is disposed; memMex is freed by its own
			// using.
			using(var memMex = new MemoryStream())
			using (GZipStream compressionStream=new GZipStream(memMex, CompressionMode.Decompress, true))
			using (StreamReader reader = new StreamReader(compressionStream))
			{
				try
				{
					// The GZipStream reads lazily from memMex's current position, so decryption
					// must finish and the position must be reset to 0 before the first ReadLine.
					FlexaCrypto.Decrypt(m_stream, memMex);
					memMex.Position = 0;
					string curLine;
					while ((curLine = reader.ReadLine()) != null)
					{
						__ReadLine(curLine, status);
					}
				}
				catch (Exception e)
				{
					LogManager.WriteError(e.GetLogMessage());
					Thread.CurrentThread.CurrentCulture = currentCulture;
					return null;
				}
			}

			// Only the encrypted path fills a CREATED_BY default.
			if (!status.ContainsKey("CREATED_BY"))
			{
				status.Add("CREATED_BY", "Unknown");
			}

			if (!status.ContainsKey("speaker.0.applicationname"))
				status.Add("speaker.0.applicationname", "-");
			if (!status.ContainsKey("speaker.0.speakertype"))
				status.Add("speaker.0.speakertype", 3.ToString());
			SpeakerV2Common.ReplaceBadCharsInStatusDictionary(true, status);

			if (!status.ContainsKey("FILE_VERSION") ||
				!int.TryParse(status["FILE_VERSION"], out int fileVersion) ||
				fileVersion > 7)
			{
				status = null;
				LogManager.WriteWarning("Speaker preset is invalid due to missing file version or a too new file version");
			}
			Thread.CurrentThread.CurrentCulture = currentCulture;
			return status;
		}
		#endregion ================================================================================================
	}
}
