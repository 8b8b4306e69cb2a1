/*
 * Adds the Dante source and Dante settings interfaces to the two-channel base.
 */
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Audio.Models.Flexa.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public abstract class DuecanaliDante : DuecanaliBase, ISupportDanteSource, ISupportDanteSettings
    {

        /// <summary>
        /// Set to four when the object is built, whatever version or suffix the constructor
        /// receives.
        /// </summary>
        public int NumberOfDanteSources { get; } = 4;

        protected DuecanaliDante(string versionPrefix, string version, string nameSuffix) : base(versionPrefix, version , nameSuffix)
        {

        }

    }
}
