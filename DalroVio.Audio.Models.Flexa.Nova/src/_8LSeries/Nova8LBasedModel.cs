/*
 * Common base for the 8L models. It reports eight input, output, Dante source and Dante out
 * channels, plus a fixed category and description. The constructor builds the model name by
 * prefixing "8L-" to the subclass suffix, so "2K" becomes "8L-2K". GetDanteLatencies returns the
 * fixed list of latency choices.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Nova._8LSeries
{
    public abstract class Nova8LBasedModel : NovaBasedModel, ISupportDanteSource, ISupportDanteRoute,
        ISupportDanteSettings
    {
        #region Public Properties

        public int NumberOfDanteOuts => 8;
        public int NumberOfDanteSources => 8;
        public override int NumberOfInputChannels => 8;
        public override int NumberOfOutputChannels => 8;
        public override string Category => "8L Series";
        public override string Description => "An 8L device";

        #endregion

        #region Constructor

        protected Nova8LBasedModel(string versionSuffix) : base($"8L-{versionSuffix}")
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Lazily yields six fixed values in ascending order: 1000 through 5000 in steps of 1000,
        /// then 10000. Each new enumeration starts again at 1000.
        /// </summary>
        public IEnumerable<int> GetDanteLatencies()
        {
            yield return 1000;
            yield return 2000;
            yield return 3000;
            yield return 4000;
            yield return 5000;
            yield return 10000;
        }

        #endregion
    }
}
