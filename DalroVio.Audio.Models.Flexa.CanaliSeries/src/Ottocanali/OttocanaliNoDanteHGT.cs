/*
 * Builds the display name and snapshot model string of an Ottocanali Eth variant from the part of
 * the version before its first underscore.
 */
using System;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Ottocanali;

public abstract class OttocanaliNoDanteHGT : OttocanaliHGT
{
    private readonly string m_baseVersion;

    public override string Name => "Ottocanali " + m_baseVersion + " Eth";

    /// <summary>
    /// The version must contain '_', because IndexOf otherwise returns -1 and Substring throws. For
    /// example, "A_B" gives "Ottocanali A Eth" and "CH8-8-A".
    /// </summary>
    internal OttocanaliNoDanteHGT(string version) : base(version) => m_baseVersion = version.Substring(0, version.IndexOf('_'));

    public override string SnapshotModel => String.Format("CH8-{0}-{1}", 8, m_baseVersion);
}
