using DalroVio.Audio.Common.Flexa.Entities;
using DalroVio.Audio.Common.Flexa.Entities.Enums;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary>
    /// The preset active on one hub output path of a device, as the device reported it; Success
    /// tells the reply was read in full.
    /// </summary>
    public class GetPresetOperation : BaseOperation
    {
        public ActivePreset Preset { get; }

        /// <summary>
        /// The output path the device plays on in the hub.
        /// </summary>
        public AudioOutputPathId Path { get; }

        public uint Nvie { get; }

        public uint Channel { get; set; }

        public bool Success { get; set; }

        public GetPresetOperation(EntityCollection<ResponseExtendedChannel> audio, uint nvie, AudioOutputPathId path) : base()
        {
            Preset = new ActivePreset(audio);
            Nvie = nvie;
            Path = path;
        }
    }
}
