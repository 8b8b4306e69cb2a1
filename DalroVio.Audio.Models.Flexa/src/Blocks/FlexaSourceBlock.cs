/*
 * A source block whose provider of available sources is the SourceSelectorSignalProcessingLine
 * found through its parents.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class FlexaSourceBlock : SourceBlock
    {
        public FlexaSourceBlock(
            string blockId,
            IComponentContainer parent,
            string restictionId)
            : base(blockId, parent, restictionId)
        {
        }

        public override IProvideAvailableSourcesWrappers GetAvailableSourcesProvider()
        {
            // Null is the fallback, so callers get null when no such parent exists.
            return this.ParentOrDefault<SourceSelectorSignalProcessingLine>(null);
        }
    }
}
