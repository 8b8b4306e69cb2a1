using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Nova._4XLSeries
{
    /// <summary>
    /// Represents a model of the given <see cref="Nova4XLBasedModel"/>
    /// </summary>
    public abstract class Nova4XLBasedModel : NovaBasedModel, ISupportDanteSource, ISupportDanteRoute, ISupportDanteSettings
    {
        #region - ISupportDanteSettings -

        /// <inheritdoc/>
        public int NumberOfDanteOuts => 8;

        /// <inheritdoc/>
        public int NumberOfDanteSources => 8;

        #endregion

        #region - Override(s) -

        /// <inheritdoc/>
        public override int NumberOfInputChannels => 4;

        /// <inheritdoc/>
        public override int NumberOfOutputChannels => 4;

        /// <inheritdoc/>
        public override string Category => "4XL Series";

        /// <inheritdoc/>
        public override string Description => "An 4XL device";

        #endregion

        #region - Constructor(s) -

        /// <summary>
        /// Initializes a new instance of the Nova4XLBasedModel class.
        /// </summary>
        /// <param name="versionSuffix">The version suffix.</param>
        protected Nova4XLBasedModel(string versionSuffix)
            : base($"4XL-{versionSuffix}")
        {
        }

        #endregion

        #region - ISupportDanteRoute -

        /// <inheritdoc/>
        public IEnumerable<int> GetDanteLatencies()
        {
            // The latencies are yielded in ascending order, lazily on each enumeration, and every
            // model in the series shares this list.
            yield return 1000;
            yield return 2000;
            yield return 3000;
            yield return 4000;
            yield return 5000;
            // The list steps by 1000 up to 5000 and then jumps to 10000, giving six values in all.
            yield return 10000;
        }

        #endregion
    }
}
