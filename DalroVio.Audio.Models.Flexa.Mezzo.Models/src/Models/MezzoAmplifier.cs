using System;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Models.Flexa.Mezzo.Blocks;

namespace DalroVio.Audio.Models.Flexa.Mezzo.Models
{
    /// <summary>
    /// The entity of a MEZZO model: a Flexa rack amplifier whose amplifier block also holds the checksum block
    /// (<see cref="MezzoWrapper"/>), so that only the configuration areas whose checksum changed are read again.
    /// </summary>
    public class MezzoAmplifier : FlexaRackAmplifier
    {
        public MezzoAmplifier(MezzoBasedModel model, Guid? id)
            : base(model, id)
        {
            // The device's checksum report goes to the checksum block, which reads again the areas that changed.
            Register(typeof(ReadCrcOperation), o => { ((MezzoWrapper)AmplifierBlock).Crcs.HandleCrcsOperation((ReadCrcOperation)o); return true; });
        }

        protected override FlexaWrapper CreateAmplifierBlock()
        {
            return new MezzoWrapper("flexa", this);
        }
    }
}
