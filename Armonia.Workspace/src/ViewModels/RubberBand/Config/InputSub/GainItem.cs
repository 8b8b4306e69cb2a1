/*
 * Forwards a value set on this input row to the Gain of every block in GainProcessingBlocks,
 * reached through the base Value setter.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.InputSub
{
    public class GainItem : Item
    {
        public List<GainProcessingBlock> GainProcessingBlocks { get; set; }
        public bool IsAnalog { get; set; }

        protected override void SetValue(double value)
        {
            // A null list leaves the value stored on the row only.
            if (GainProcessingBlocks == null)
                return;

            GainProcessingBlocks.ForEach(f => f.Gain.EditableState = value);
        }
    }
}
