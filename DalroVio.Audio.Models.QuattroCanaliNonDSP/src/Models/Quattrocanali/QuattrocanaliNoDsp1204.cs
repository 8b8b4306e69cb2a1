/*
 * Defines a four-channel Quattrocanali model whose maximum output voltage comes from impedance and
 * clip mode: 80 at 8 ohms, and 100 in GlueMode or 140 in PlusMode at 4 ohms.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Models.Quattrocanali
{
	public class QuattrocanaliNoDsp1204 : QuattrocanaliNoDspBasedModel
	{
		public QuattrocanaliNoDsp1204() : base("2404-Q1204", "1204") { }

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

			// Any other impedance, or an unlisted 4-ohm clip mode, returns 0.
			return default;
		}
	}
}
