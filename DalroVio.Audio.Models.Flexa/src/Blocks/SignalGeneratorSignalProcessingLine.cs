/*
 * A signal processing line for the signal generator; it adds nothing to SignalProcessingLine and
 * has one input and one output by default.
 */
using DalroVio.Audio.Common;
using DalroVio.Entities;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class SignalGeneratorSignalProcessingLine : SignalProcessingLine
    {
        #region Constructors
        public SignalGeneratorSignalProcessingLine(string blockId, IComponentContainer parent, int numInput = 1, int numOutput = 1)
            : base(blockId, parent, numInput, numOutput)
        {
        }
        #endregion
    }
}
