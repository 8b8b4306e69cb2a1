using System.Collections.Generic;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Nova
{
    /// <summary>
    /// A Nova model with network audio over Dante: its sources, outputs, flows and latencies.
    /// </summary>
    public abstract class NovaDanteModel : NovaBasedModel, ISupportDanteSource, ISupportDanteRoute, ISupportDanteSettings
    {
        public abstract int NumberOfDanteSources { get; }

        public abstract int TransmitFlows { get; }

        /// <param name="version">The version string the device reports.</param>
        /// <param name="power">The power rating within the series ("5K", "12K"...), which the version carries.</param>
        protected NovaDanteModel(string version, string power)
            : base(version)
        {
        }

        /// <summary>
        /// The latencies offered, in ascending order.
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

        /// <summary>
        /// A Dante Nova model whose devices can join a Universo site and take DMD.
        /// </summary>
        public abstract class WithUniversoAndDmdCanSupport : NovaDanteModel
        {
            protected WithUniversoAndDmdCanSupport(string version, string power)
                : base(version, power)
            {
            }
        }
    }
}
