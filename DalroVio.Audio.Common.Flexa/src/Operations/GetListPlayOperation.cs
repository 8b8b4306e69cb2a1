/*
 * Holds the list of audio files, which starts empty and is filled in place.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class GetListPlayOperation : BaseOperation
    {
        public List<FlexaAudioFile> AudioFileList { get; private set; }

        public GetListPlayOperation() : base()
        {
            AudioFileList = new List<FlexaAudioFile>();
        }
    }
}
