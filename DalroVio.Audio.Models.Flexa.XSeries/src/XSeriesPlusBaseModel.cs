/*
 * Appends fixed markers to the inherited name, short name and firmware identifier, and builds the
 * version string passed to the base model.
 */
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Flexa.XSeries;

public abstract class XSeriesPlusBaseModel : XSeriesBaseModel
{
	public override string Name => base.Name + "L";

	public override string ShortName => base.ShortName + "L";

	public override string FirmwareModelIdentifier => base.FirmwareModelIdentifier + "P";

	/// <summary>
	/// For version "4" and suffix "_ND" the base receives "4p_ND"; with the default empty suffix it
	/// receives "4p".
	/// </summary>
	protected XSeriesPlusBaseModel(string version, string suffix = "")
		: base(version + "p" + suffix)
	{
	}
}
