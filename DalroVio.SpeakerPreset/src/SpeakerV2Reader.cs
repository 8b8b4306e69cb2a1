using DalroVio.Diagnostics.Logging;
using System.Collections.Generic;
using System.IO;

namespace DalroVio.SpeakerPreset
{
    /// <summary>
    /// Manages the read of data from a speaker preset (.spk2) file providing the dictionary containing the preset keys
    /// that <see cref="SpeakerV2Common"/> describes.
    /// </summary>
    public sealed class SpeakerV2Reader : BaseSpkFileReader
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpeakerV2Reader"/> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="isPlainText">if set to <see langword="true" /> [is plain text].</param>
        public SpeakerV2Reader(string filePath, bool isPlainText) : base(filePath, isPlainText, SpeakerV2Common.HEADER_PROPERTIES, SpeakerV2Common.OTHER_PROPERTIES)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeakerV2Reader"/> class.
        /// </summary>
        /// <param name="stream">The stream, left open at disposal.</param>
        /// <param name="isPlainText">if set to <see langword="true" /> [is plain text].</param>
        public SpeakerV2Reader(Stream stream, bool isPlainText) : base(stream, true, isPlainText, SpeakerV2Common.HEADER_PROPERTIES, SpeakerV2Common.OTHER_PROPERTIES)
        {
        }

        /// <inheritdoc />
        /// <returns><see langword="true" /> if the file version is 'FILE_VERSION' or a previous one; otherwise <see langword="false" />.</returns>
        protected override bool ValidateData(Dictionary<string, string> data)
        {
            if (!data.TryGetValue(SpeakerV2Common.FILE_VERSION_KEY, out var versionString) || !int.TryParse(versionString, out var version) || version > SpeakerV2Common.FILE_VERSION)
            {
                LogManager.WriteWarning("Speaker preset is invalid due to missing file version or a too new file version");
                return false;
            }

            // A preset without these keys is a loudspeaker preset for any application.
            data.TryAdd("speaker.0.applicationname", "-");
            data.TryAdd("speaker.0.speakertype", 3.ToString());

            SpeakerV2Common.ReplaceBadCharsInStatusDictionary(true, data);

            return true;
        }
    }
}
