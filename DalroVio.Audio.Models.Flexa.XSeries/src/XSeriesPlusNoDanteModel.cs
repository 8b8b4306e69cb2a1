/*
 * For Plus models without Dante, adds " Eth" to the name and passes the "_ND" version suffix.
 */
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Flexa.XSeries;

public abstract class XSeriesPlusNoDanteModel : XSeriesPlusBaseModel
{
	public override string Name => base.Name + " Eth";

	protected XSeriesPlusNoDanteModel(string version)
		: base(version, "_ND")
	{
	}
}
