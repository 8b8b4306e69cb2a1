using DalroVio.Audio.Presets.Interfaces;
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary>
    /// Created with an empty preset list; Version stays 0 until it is set.
    /// </summary>
    public class GetPresetListOperation : BasePresetManagementOperation
    {
        public List<IPresetInfo> Presets { get; private set; }
        public int Version { get; set; }

        public GetPresetListOperation() : base()
        {
            Presets = new List<IPresetInfo>();
        }
    }
}
