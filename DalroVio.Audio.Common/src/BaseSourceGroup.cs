/*
 * Abstract block that builds a group of signal sources plus one gain and one delay block,
 * registering each as a child via AddBlock. The constructor stores the id and offset, adds Gain
 * and Delay, then asks the subclass for each source through CreateSource and keeps the non-null
 * ones in a read-only list.
 */
using DalroVio.Entities;
using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Common
{
    public abstract class BaseSourceGroup<T> : BlockBase, ISignalSourceGroup<T>, IProvideStringConversionForFlexaSnapshot
        where T : GenericSignalSource
    {
        #region ISignalSourceGroup
        public int AbsoluteId { get; private set; }
        System.Collections.Generic.IReadOnlyList<GenericSignalSource> ISignalSourceGroup.Sources => Sources;
        /*ISignalSourceGroup<T>*/
        public GainProcessingBlock Gain { get; set; }
        public DelayProcessingBlock Delay { get; set; }
        public System.Collections.Generic.IReadOnlyList<T> Sources { get; private set; }
        /*ISignalSourceGroup*/
        public int Offset { get; private set; }

        /*other*/
        protected abstract T CreateSource(int index, int absoluteIndex, int offset);
        protected BaseSourceGroup(string blockId, IComponentContainer parent,
            int numberOfSources, int sourcesGap, int absoluteIndex, int offset = 0)
            : base(blockId, parent)
        {
            AbsoluteId = absoluteIndex;
            Offset = offset;
            Gain = new GainProcessingBlock(nameof(Gain), this);
            AddBlock(Gain);
            Delay = new DelayProcessingBlock(nameof(Delay), this);
            AddBlock(Delay);

            var sources = new System.Collections.Generic.List<T>();

            for (int i = 0; i < numberOfSources; i++)
            {
                // Global indices step by sourcesGap from absoluteIndex; for example, 10 with a gap
                // of 4 gives 10, 14 and 18.
                var sourceGlobalIndex = absoluteIndex + (i * sourcesGap);

                // This runs inside the base constructor, so the subclass constructor body has not
                // run yet.
                var source = CreateSource(i, sourceGlobalIndex, offset);
                // A null result is skipped, so Sources can hold fewer than numberOfSources items,
                // and list positions can differ from i.
                if (source != null)
                {
                    AddBlock(source);
                    sources.Add(source);
                }
            }
            Sources = sources.AsReadOnly();
        }

        public string ToFlexaSnapshotString(string format = "")
        {
            // The format argument is ignored; the snapshot text is just the group's absolute id.
            return AbsoluteId.ToString();
        }
        #endregion
    }
}
