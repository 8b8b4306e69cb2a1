using DalroVio.Audio.Common.Equalizers;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Blocks.ManufacturerEq
{
    /// <summary>
    /// One category layer (A, B or C) of the manufacturer equalizer: the raised-cosine shelf filters
    /// the equalizer generates, up to the category's filter count.
    /// </summary>
    public class ManufacturerLayer : DynamicLayer
    {
        public ManufacturerLayer(string blockDesc, string blockId, int? id, int filterPerLayer, IComponentContainer parent)
            : base(blockDesc, blockId, id, null, filterPerLayer, parent)
        {
        }
    }
}
