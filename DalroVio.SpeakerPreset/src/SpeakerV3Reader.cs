using DalroVio.BaseImplementations;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace DalroVio.SpeakerPreset
{
    /// <summary>
    /// Reads a speaker preset package (.spk3): a zip holding the speaker preset (<see cref="SPEAKERPRESET_FILENAME"/>),
    /// its <see cref="SpeakerV3Header"/> and, in one folder per category, the manufacturer EQ curves (.meq) the header
    /// lists. The reader owns the stream.
    /// </summary>
    public sealed class SpeakerV3Reader : DisposableBase
    {
        /// <summary>
        /// The name of the speaker preset entry in the package.
        /// </summary>
        public const string SPEAKERPRESET_FILENAME = "SpeakerPreset.spk2";

        private readonly Stream m_stream;

        /// <summary>
        /// A manufacturer EQ curve of the package.
        /// </summary>
        public sealed class MeqData
        {
            public MeqData(string name, Dictionary<string, string> preset)
            {
                Name = name;
                Preset = preset;
            }

            /// <summary>
            /// The curve name.
            /// </summary>
            public string Name { get; }

            /// <summary>
            /// The curve's keys, as <see cref="MeqReader"/> reads them.
            /// </summary>
            public Dictionary<string, string> Preset { get; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeakerV3Reader"/> class.
        /// </summary>
        /// <param name="stream">The package stream, disposed with the reader.</param>
        public SpeakerV3Reader(Stream stream)
        {
            m_stream = stream;
        }

        /// <summary>
        /// Reads the package.
        /// </summary>
        /// <param name="isPlainText">if set to <see langword="true" /> the preset and the curves are plain text.</param>
        /// <param name="header">The package header.</param>
        /// <param name="speakerPreset">The speaker preset.</param>
        /// <param name="meqData">The curves, by category index as the header keys them.</param>
        /// <param name="error">Why the package could not be read; <see langword="null"/> when it was.</param>
        /// <returns><see langword="true"/> if the whole package was read; otherwise <see langword="false"/></returns>
        public bool TryRead(bool isPlainText, out SpeakerV3Header header, out Dictionary<string, string> speakerPreset,
            out Dictionary<string, List<MeqData>> meqData, out string error)
        {
            header = null;
            speakerPreset = null;
            meqData = null;

            try
            {
                using var archive = new ZipArchive(m_stream, ZipArchiveMode.Read, true);
                // Entries match on their name alone; the last of a name wins.
                var presetEntry = archive.Entries.LastOrDefault(e => e.Name == SPEAKERPRESET_FILENAME);
                var headerEntry = archive.Entries.LastOrDefault(e => e.Name == SpeakerV3Header.FILE_NAME);
                if (presetEntry == null || headerEntry == null)
                {
                    error = $"The package has no {(presetEntry == null ? SPEAKERPRESET_FILENAME : SpeakerV3Header.FILE_NAME)}";
                    return false;
                }

                using (var stream = presetEntry.Open())
                using (var reader = new SpeakerV2Reader(stream, isPlainText))
                {
                    if (!reader.TryRead(out speakerPreset))
                    {
                        error = $"The {SPEAKERPRESET_FILENAME} of the package cannot be read";
                        return false;
                    }
                }

                using (var stream = headerEntry.Open())
                {
                    header = SpeakerV3Header.Read(stream);
                }

                var curves = new Dictionary<string, List<MeqData>>();
                foreach (var (category, files) in header.MeqFiles)
                {
                    var list = new List<MeqData>();
                    curves.Add(category, list);
                    foreach (var (name, path) in files)
                    {
                        // The header stores the paths with '\', the zip with '/'.
                        var entry = archive.GetEntry(path.Replace('\\', '/'));
                        if (entry == null)
                        {
                            error = $"The package has no curve {path}";
                            return false;
                        }

                        using var stream = entry.Open();
                        using var reader = new MeqReader(stream, isPlainText);
                        if (!reader.TryRead(out var preset))
                        {
                            error = $"The curve {path} of the package cannot be read";
                            return false;
                        }

                        list.Add(new MeqData(name, preset));
                    }
                }

                meqData = curves;
                error = null;
                return true;
            }
            catch (Exception e)
            {
                LogManager.WriteError(e.GetLogMessage());
                error = e.Message;
                return false;
            }
        }

        /// <inheritdoc />
        protected override void DisposeManagedResources()
        {
            m_stream.Dispose();

            base.DisposeManagedResources();
        }
    }
}
