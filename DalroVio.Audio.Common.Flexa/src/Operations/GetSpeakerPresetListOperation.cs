using System.Collections.Generic;
using DalroVio.Audio.Presets;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class GetSpeakerPresetListOperation : BaseOperation
    {
        /// <summary>
        /// A public field, not a property, so callers can replace the whole list.
        /// </summary>
        public List<SpeakerPresetResponseItem> Presets;

        public GetSpeakerPresetListOperation() : base()
        {
            Presets = new List<SpeakerPresetResponseItem>();
        }
    }
}
