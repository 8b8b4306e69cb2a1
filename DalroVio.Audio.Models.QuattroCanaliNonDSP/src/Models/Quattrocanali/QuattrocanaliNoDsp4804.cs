/*
 * Defines a four-channel Quattrocanali model whose maximum output voltage comes from impedance,
 * clip mode and the two-ohm flag: 85 or 138 at 8 ohms, and 100 or 140 at 4 ohms.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Models.Quattrocanali
{
	public class QuattrocanaliNoDsp4804 : QuattrocanaliNoDspBasedModel
	{
		public QuattrocanaliNoDsp4804() : base("4804-Q4804", "4804") { }

		public override double GetMaxOutputVoltage(ImpedanceLevel impedanceLevel, VoltageClipLevel voltageClipLevel, bool modeTwoOhmEnableStatus)
		{
			switch (impedanceLevel)
			{
				case ImpedanceLevel.Level8Ohm:
					// With the two-ohm mode enabled, the 8-ohm limit drops from 138 to 85.
					return modeTwoOhmEnableStatus ? 85 : 138;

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
