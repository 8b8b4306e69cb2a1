/*
 * Keeps one machine-wide identifier in a signed binary file under the common application data
 * folder and hands it out through a process-wide cached instance. The first read takes a global
 * named mutex, then either loads the binary file or creates it. To create it, the code migrates
 * the identifier from the legacy signed XML file, or uses a caller-supplied identifier, or makes a
 * random one. It then always reads the result back through Bin.Deserialize, so the returned value
 * is whatever was actually persisted. The nested Bin class does the byte layout, the SHA-256
 * signing and the atomic replacement of the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using DalroVio.Diagnostics;
using DalroVio.Encryption;
using DalroVio.Extensions;

namespace DalroVio.Utilities
{
#pragma warning disable CA1040

	public class CommonMachineConfiguration
	{
		/// <summary>
		/// Ten seconds to wait for the cross-process mutex before ReadMachineConfig gives up with
		/// an exception.
		/// </summary>
		private const int MUTEX_TIMEOUT_MILLISECONDS = 10000;

		/// <summary>
		/// Both paths are fixed once by the static constructor, and every public entry point uses
		/// them; only the internal overloads accept other locations.
		/// </summary>
		private static readonly string m_legacyMachineConfigPath;
		private static readonly string m_machineConfigPath;
		/// <summary>
		/// Cached result of the first successful read; after it is set, the file is never consulted
		/// again in this process.
		/// </summary>
		private static CommonMachineConfiguration m_commonMachineConfiguration;

		/// <summary>
		/// True only when this instance's file was created just now from the identifier passed to
		/// TryInitializeMachineId.
		/// </summary>
		private readonly bool m_adoptedGivenMachineId;

		public Guid MachineId { get; }

		static CommonMachineConfiguration()
		{
			var configFolder = Path.Combine(EnvironmentInfo.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Garsalin");
			m_machineConfigPath = Path.Combine(configFolder, "machine_config.bin");
			m_legacyMachineConfigPath = Path.Combine(configFolder, "machine_config.xml");
		}

		/// <summary>
		/// Takes only the identifier from the parsed Bin; its version and extra bytes are not kept.
		/// </summary>
		private CommonMachineConfiguration(Bin config, bool adoptedGivenMachineId) : this(config.MachineId)
		{
			m_adoptedGivenMachineId = adoptedGivenMachineId;
		}

		private CommonMachineConfiguration(Guid machineId)
		{
			MachineId = machineId;
		}

		/// <summary>
		/// Lazy initialisation: machineIdWhenMissing matters only on the first call that reaches
		/// the file, and later calls return the cached instance whatever they pass.
		/// </summary>
		private static CommonMachineConfiguration getMachineConfig(Guid? machineIdWhenMissing)
		{
			return m_commonMachineConfiguration ??
				(m_commonMachineConfiguration = ReadMachineConfig(m_machineConfigPath, m_legacyMachineConfigPath, machineIdWhenMissing));
		}

		/// <remarks>
		/// The two path arguments exist so this can be exercised against arbitrary locations, since
		/// the public API binds to the machine-wide store under %ProgramData%.
		/// </remarks>
		internal static CommonMachineConfiguration ReadMachineConfig(string configPath, string legacyConfigPath, Guid? machineIdWhenMissing)
		{
			// The Global\ prefix makes the mutex visible across sessions, so separate processes
			// cannot both find the file missing and each write a different identifier.
			using (var exclusiveMutex = new Mutex(false, "Global\\Garsalin_MachineConfig"))
			{
				var lockHeld = false;

				try
				{
					//Note AbandonedMutexException means we have exclusive access after all.
					//See: https://learn.microsoft.com/en-us/dotnet/api/system.threading.abandonedmutexexception
					try
					{
						lockHeld = exclusiveMutex.WaitOne(MUTEX_TIMEOUT_MILLISECONDS);
					}
					catch (AbandonedMutexException)
					{
						lockHeld = true;
					}

					if (!lockHeld)
					{
						throw new Exception("Can't acquire synchronization mutex");
					}

					var adoptedGivenMachineId = false;

					// An existing binary file always wins, so neither the legacy file nor a
					// supplied identifier can replace an identifier that is already stored.
					if (!File.Exists(configPath))
					{
						if (!tryMigrateFromXml(legacyConfigPath, out var machineId))
						{
							// Set only when the binary file and a usable legacy identifier are
							// both absent and a caller supplied an identifier; a migrated
							// identifier leaves it false.
							adoptedGivenMachineId = machineIdWhenMissing != null;
							machineId = machineIdWhenMissing ?? Guid.NewGuid();
						}

						var config = new Bin { MachineId = machineId };
						// Creates the parent folder first, because a fresh machine may not have it
						// yet and the temporary-file write would fail without it.
						DalroVio.IO.Directory.Ensure(Path.GetDirectoryName(configPath) ?? string.Empty);
						config.Serialize(configPath);
					}

					// Re-reads what was just written, so a new file is checked against its own
					// signature and the caller gets the persisted value.
					return new CommonMachineConfiguration(Bin.Deserialize(configPath), adoptedGivenMachineId);
				}
				finally
				{
					// ReleaseMutex throws if the thread doesn't own the mutex, so it runs only
					// when WaitOne succeeded or reported abandonment.
					if (lockHeld)
					{
						exclusiveMutex.ReleaseMutex();
					}
				}
			}
		}

		/// <summary>
		/// Returns false for a missing legacy file or one holding Guid.Empty, which leads the
		/// caller to a fresh identifier; a malformed or wrongly signed file throws instead, so the
		/// read fails and no new identifier is stored.
		/// </summary>
		private static bool tryMigrateFromXml(string legacyConfigPath, out Guid machineId)
		{
			machineId = Guid.Empty;

			if (!File.Exists(legacyConfigPath))
			{
				return false;
			}

			var legacyFileContents = File.ReadAllText(legacyConfigPath);
			var configXml = System.Xml.Linq.XDocument.Parse(legacyFileContents).Root;
			var fileSignature = configXml?.Element("Signature")?.Value;

			//Checks the signature of the configuration file, so that nobody can easily tamper
			//the machine id written to it.

			if (fileSignature == null || !Guid.TryParse(configXml?.Element("MachineId")?.Value, out var legacyMachineId))
			{
				throw new InvalidOperationException("The old machine config has an invalid format");
			}

			// Rebuilds the text the signature was computed over: the line holding the Signature
			// element and the XML declaration line are removed, then each pair of spaces is turned
			// into one space in a single pass.
			legacyFileContents = System.Text.RegularExpressions.Regex.Replace(legacyFileContents, @".*<Signature>.*</Signature>.*\n", "");
			legacyFileContents = System.Text.RegularExpressions.Regex.Replace(legacyFileContents, @".*<\?xml .*\?>.*\n", "");
			legacyFileContents = legacyFileContents.Replace("  ", " ");

			if (fileSignature != CryptoHelper.CalculateSHA256(legacyFileContents))
			{
				throw new InvalidOperationException("The old machine config has an invalid signature");
			}

			// Signature checked but identifier empty: treated like having no legacy file, and the
			// migration is skipped.
			if (legacyMachineId == Guid.Empty)
			{
				return false;
			}

			//The old machine config stores files always in the same location, doing the migration here.
			//We never want to randomly reset the machine id when there is a config file, so later on
			//the file will be populated with the migrated machine id if there is no config file.
			machineId = legacyMachineId;

			return true;
		}

		public static Guid GetMachineId()
		{
			return getMachineConfig(null).MachineId;
		}

		public static bool HasMachineId()
		{
			// Checks only for file existence, without reading or validating either file, so a
			// corrupted file still counts as present.
			return m_commonMachineConfiguration != null || HasMachineId(m_machineConfigPath, m_legacyMachineConfigPath);
		}

		internal static bool HasMachineId(string configPath, string legacyConfigPath)
		{
			return File.Exists(configPath) || File.Exists(legacyConfigPath);
		}

		/// <summary>
		/// Returns true only if this call created the store using machineId. If the store already
		/// existed or a value was cached earlier, effectiveMachineId holds the existing identifier
		/// and the result is the cached flag. For example, GetMachineId called first stores a
		/// random id, and a later call here returns false.
		/// </summary>
		public static bool TryInitializeMachineId(Guid machineId, out Guid effectiveMachineId)
		{
			if (machineId == Guid.Empty)
			{
				throw new ArgumentException("An empty machine id cannot be adopted", nameof(machineId));
			}

			var config = getMachineConfig(machineId);
			effectiveMachineId = config.MachineId;

			return config.m_adoptedGivenMachineId;
		}

		/// <remarks>
		/// Binary flat file storage for the machine configuration.
		///
		/// Layout (little-endian):
		/// [header: 11 bytes "PWSMACHCONF"]
		/// [format version major: 1 byte][format version minor: 1 byte]
		/// [header length: 4 bytes int, relative to the start of the file]
		/// [data length: 4 bytes int, byte length of the data block]
		/// [signature: 32 bytes, raw SHA-256 digest]                                  ---
		/// [header extra: reserved bytes until the data block]                          |
		/// [data: machine id (16 bytes) followed by variable size added extra bytes]    |  signed content
		/// [trailer extra: any bytes after the data block]                            ---
		///
		/// The signature covers everything from the header field to the end of the file with
		/// the signature field zeroed out.
		///
		/// Any bytes allowed to be appended in the future need to be covered by the
		/// signature, being read and written so the following data is not shifted.
		/// </remarks>
		internal class Bin
		{
			private static readonly byte[] m_header = Encoding.UTF8.GetBytes("PWSMACHCONF");

			private const byte VERSION_MAJOR = 1;
			private const byte VERSION_MINOR = 0;
			private const byte SIGNATURE_SIZE = 32;
			/// <summary>
			/// 16 bytes, the size of a Guid, which is the minimum data block Deserialize accepts.
			/// </summary>
			private const byte MACHINE_ID_SIZE = sizeof(ulong) + sizeof(ulong);

			public Version DataVersion { get; private set; }
			public Guid MachineId { get; set; }

			/// <summary>
			/// Unknown bytes from a parsed file are kept in these three arrays so a later Serialize
			/// writes them back in the same places.
			/// </summary>
			private byte[] m_dataExtra = Array.Empty<byte>();
			private byte[] m_headerExtra = Array.Empty<byte>();
			private byte[] m_trailerExtra = Array.Empty<byte>();

			//Note: Stores the version of the format
			public Bin() : this(new Version(VERSION_MAJOR, VERSION_MINOR))
			{
			}

			private Bin(Version dataVersion)
			{
				DataVersion = dataVersion;
			}

			private static byte[] calculateSignature(byte[] content)
			{
				//Calculates the signature of the config binary data
				using (var sha = SHA256.Create())
				{
					return sha.ComputeHash(content);
				}
			}

			/// <summary>
			/// 11 magic bytes + 1 + 1 + 4 + 4 + 32 = 53, so a fresh file has headerSize 53,
			/// dataSize 16 and is 69 bytes long.
			/// </summary>
			private static int getFrozenPrefixSize()
			{
				//Header length + version size + file's header bytes length size + file's data size + signature size
				return m_header.Length + sizeof(byte) + sizeof(byte) + sizeof(int) + sizeof(int) + SIGNATURE_SIZE;
			}

			/// <summary>
			/// Writes to a .tmp sibling and then swaps it in, so readers see either the old file or
			/// the whole new one. A replaced file is kept with a .bak extension, for example
			/// machine_config.bak.
			/// </summary>
			private static void writeAtomic(string file, byte[] content)
			{
				var tempFile = file + ".tmp";

				File.WriteAllBytes(tempFile, content);

				if (File.Exists(file))
				{
					File.Replace(tempFile, file, Path.ChangeExtension(file, ".bak"));
				}
				else
				{
					File.Move(tempFile, file);
				}
			}

			public static Bin Deserialize(string file)
			{
				//Reads file bytes
				var bytes = File.ReadAllBytes(file);
				var head = getFrozenPrefixSize();

				// Rejected before parsing, so the fixed reads below can't run past the end of the
				// buffer.
				if (bytes.Length < head)
				{
					//Data signature's boundaries are hardcoded, the file must be at least its size
					throw new Exception("Invalid file size");
				}

				var result = new Bin();

				using (var memStream = new MemoryStream(bytes, false))
				using (var fileReader = new BinaryReader(memStream))
				{
					//Reads header, to check if it's a MachineConfig's format
					var readHeader = fileReader.ReadBytes(m_header.Length);

					if (!readHeader.SequenceEqual(m_header))
					{
						throw new Exception("Invalid file header");
					}

					//Reads version
					var majorversion = fileReader.ReadByte();

					//Supported format versions
					if (majorversion > VERSION_MAJOR)
					{
						throw new Exception("Unsupported file version");
					}

					var minorversion = fileReader.ReadByte();

					//Reads the header and data boundary
					var headerSize = fileReader.ReadInt32();
					var dataSize = fileReader.ReadInt32();

					//Calculates signature

					//Note: To calculate the signature of the file, we must empty the actual signature
					//in the file itself and calculate it's SHA
					var signaturePosition = (int)memStream.Position;
					var signature = fileReader.ReadBytes(SIGNATURE_SIZE);

					//Empties the file's signature before calculating it
					Array.Clear(bytes, signaturePosition, SIGNATURE_SIZE);

					//Calculates and checks the signature
					var sha = calculateSignature(bytes);

					if (!sha.SequenceEqual(signature))
					{
						throw new Exception("Invalid signature, the file is corrupted");
					}

					//Checks the header and data boundaries
					if (headerSize < head || dataSize < MACHINE_ID_SIZE || headerSize + (long)dataSize > bytes.Length)
					{
						throw new Exception("Invalid data boundaries");
					}

					//After all the checks we can set the file's version, to make sure the
					//file is the same version before writing.
					result.DataVersion = new Version(majorversion, minorversion);
					// Bytes between the fixed 53-byte prefix and headerSize become header extra; a
					// file written by Serialize with no extras yields an empty array.
					result.m_headerExtra = fileReader.ReadBytes(headerSize - head);
					var dataBytes = fileReader.ReadBytes(dataSize);
					// Whatever follows headerSize + dataSize up to the end of the file becomes the
					// trailer.
					result.m_trailerExtra = fileReader.ReadBytes(bytes.Length - (headerSize + dataSize));

					using (var dataMemoryStream = new MemoryStream(dataBytes))
					using (var dataReader = new BinaryReader(dataMemoryStream))
					{
						result.MachineId = dataReader.ReadGuid();

						if (result.MachineId == Guid.Empty)
						{
							throw new Exception("Invalid machine id, the file is corrupted");
						}

						// Data bytes after the 16-byte Guid are kept as data extra.
						result.m_dataExtra = dataReader.ReadBytes(dataBytes.Length - (int)dataMemoryStream.Position);
					}
				}

				return result;
			}

			public void Serialize(string file)
			{
				if (MachineId == Guid.Empty)
				{
					throw new Exception("An empty machine id cannot be stored");
				}

				byte[] fileData;
				int sizeStartIndex;

				byte[] dataBytes;
				using (var dataMemoryStream = new MemoryStream())
				using (var writer = new BinaryWriter(dataMemoryStream, Encoding.UTF8))
				{
					// Written through the project's BinaryWriter Write(Guid) extension, the
					// counterpart of the ReadGuid used when reading.
					writer.Write(MachineId);
					writer.Write(m_dataExtra);

					dataBytes = dataMemoryStream.ToArray();
				}

				var fileHeadLenght = getFrozenPrefixSize();

				//Writes everything to a byte array
				using (var memoryStream = new MemoryStream())
				using (var writer = new BinaryWriter(memoryStream, Encoding.UTF8))
				{
					//Writes magic-number header at the start of the file
					writer.Write(m_header);
					//Version
					writer.Write(VERSION_MAJOR);
					// The stored minor version is kept. Math.Max guards against a Version whose
					// minor part is -1, which a byte cast would turn into 255.
					writer.Write((byte)Math.Max(0, DataVersion.Minor));
					//Data boundaries
					writer.Write(fileHeadLenght + m_headerExtra.Length);
					writer.Write(dataBytes.Length);

					// Remembers where the signature goes; the field is written as zeros first so
					// the hash covers it zeroed, exactly as Deserialize clears it before hashing.
					sizeStartIndex = (int)writer.BaseStream.Position;

					//Signature, which will be overridden later
					var signature = new byte[SIGNATURE_SIZE];
					writer.Write(signature);

					//Writes the file's header extra bytes
					writer.Write(m_headerExtra);

					//Writes main data
					writer.Write(dataBytes);

					//Writes the file's trailer extra bytes

					//Trailer bytes are appended at the end of the file, but all of them
					//will be covered by the file's signature.
					writer.Write(m_trailerExtra);

					fileData = memoryStream.ToArray();
				}

				//Calculates file's signature
				var sha = calculateSignature(fileData);

				if (sha.Length != SIGNATURE_SIZE)
				{
					throw new Exception($"Invalid signature size {sha.Length}, must be {SIGNATURE_SIZE}");
				}

				//Writes signature in the file
				sha.CopyTo(fileData, sizeStartIndex);

				//Writes file
				writeAtomic(file, fileData);
			}
		}
	}

#pragma warning restore CA1040
}
