/*
 * A variant whose Name and SnapshotModel use the version text before its first underscore, with
 * Name adding an " Eth" suffix.
 */
namespace DalroVio.Audio.Models.Flexa.Ottocanali
{
    using System;

    using DalroVio.Audio.Common;
    using DalroVio.Audio.Common.Equalizers;
    using DalroVio.Audio.Common.Flexa.Operations;
    using DalroVio.Audio.Models.Flexa.Interfaces;
    using DalroVio.Network.Types;
    using DalroVio.PrivateSecurity;

    /// <summary> Represents the OTTOCANALI device. </summary>
    public abstract class OttocanaliNoDanteHGT : OttocanaliHGT
    {
        private readonly string m_baseVersion;

        public override string Name => "Ottocanali " + m_baseVersion + " Eth";

        internal OttocanaliNoDanteHGT(string version) : base(version)
        {
            // Requires an underscore in version, since IndexOf returns -1 otherwise and Substring
            // then throws; "12K4_A" becomes "12K4".
            m_baseVersion = version.Substring(0, version.IndexOf('_'));
        }
        public override string SnapshotModel => $"CH8-{8}-{m_baseVersion}";
    }
}
