/*
 * Defines a four-channel Quattrocanali model whose maximum output voltage comes from impedance,
 * clip mode and the two-ohm flag: 85 or 98 at 8 ohms, and 100 or 140 at 4 ohms.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Models.Quattrocanali
{
	public class QuattrocanaliNoDsp2404 : QuattrocanaliNoDspBasedModel
	{
		public QuattrocanaliNoDsp2404() : base("2404-Q2404", "2404") { }

		public override double GetMaxOutputVoltage(ImpedanceLevel impedanceLevel, VoltageClipLevel voltageClipLevel, bool modeTwoOhmEnableStatus)
		{
			switch (impedanceLevel)
			{
				case ImpedanceLevel.Level8Ohm:
					// With the two-ohm mode enabled, the 8-ohm limit drops from 98 to 85.
					return modeTwoOhmEnableStatus ? 85 : 98;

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

			// Other impedances and clip modes yield 0.
			return default;
		}
	}
}
