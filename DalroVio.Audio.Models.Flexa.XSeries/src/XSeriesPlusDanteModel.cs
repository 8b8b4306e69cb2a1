/*
 * Describes Dante-capable Plus models with fixed counts of Dante sources, backup sources and
 * outputs, 16 transmit and receive flows, and the selectable latency values, layered on the Plus
 * naming.
 */
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Globalization;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.XSeries;

public abstract class XSeriesPlusDanteModel : XSeriesPlusBaseModel, ISupportDanteBackupSource, ISupportDanteSource, ISupportDanteRoute, ISupportDanteSettings
{
	public int NumberOfDanteBackupSources => 8;

	public virtual int NumberOfDanteOuts => 8;

	public virtual bool SupportsAes67Enable => true;

	public int NumberOfDanteSources => 8;

	public int TransmitFlows => 16;

	public int ReceiveFlows => 16;

	/// <summary>
	/// Appended after the Plus "L" marker, so the name ends in "L Dante".
	/// </summary>
	public override string Name => base.Name + " Dante";

	public override string ShortName => base.ShortName + "D";

	protected XSeriesPlusDanteModel(string version)
		: base(version, "")
	{
	}

	/// <summary>
	/// Yields the latency choices lazily in ascending order, and each new enumeration starts again
	/// from 250.
	/// </summary>
	public IEnumerable<int> GetDanteLatencies()
	{
		yield return 250;
		yield return 500;
		yield return 1000;
		yield return 2000;
		yield return 5000;
	}
}
