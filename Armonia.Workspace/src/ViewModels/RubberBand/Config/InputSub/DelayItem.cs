/*
 * Forwards a value set on this input row to the Delay of every block in DelayProcessingBlocks, by
 * way of the base Value setter calling SetValue.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.InputSub
{
    public class DelayItem : Item
    {
        public List<DelayProcessingBlock> DelayProcessingBlocks { get; set; }
        public double Minimum { get; set; }
        public double Maximum { get; set; }

        protected override void SetValue(double value)
        {
            // If no block list is assigned, Value still stores the number but nothing is
            // forwarded.
            if (DelayProcessingBlocks == null)
                return;

            DelayProcessingBlocks.ForEach(f => f.Delay.EditableState = value);
        }

        public DelayItem() :
            base()
        {
        }

    }
}
