/*
 * Defines a model on the Duecanali base whose maximum output voltage comes from impedance and clip
 * mode: 80 at 8 ohms, and 100 in GlueMode or 140 in PlusMode at 4 ohms.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Models.Duecanali
{
	public class DuecanaliNoDsp0804 : DuecanaliNoDspBasedModel
	{
		public DuecanaliNoDsp0804() : base("1604-Q0804", "804") { }

		public override double GetMaxOutputVoltage(ImpedanceLevel impedanceLevel, VoltageClipLevel voltageClipLevel, bool modeTwoOhmEnableStatus)
		{
			switch (impedanceLevel)
			{
				case ImpedanceLevel.Level8Ohm:
					return 80;

				case ImpedanceLevel.Level4Ohm:
					switch (voltageClipLevel)
					{
						case VoltageClipLevel.GlueMode:
							return 100;

						case VoltageClipLevel.PlusMode:
							return 140;
					};
					break;
			};

			// Any other impedance, or a 4-ohm clip mode besides those two, falls through to 0.
			return default;
		}
	}
}
