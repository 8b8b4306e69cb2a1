/*
 * Defines a model on the Duecanali base whose maximum output voltage comes from impedance, clip
 * mode and the two-ohm flag: 85 or 114 at 8 ohms, and 100 or 140 at 4 ohms.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Models.Duecanali
{
	public class DuecanaliNoDsp1604 : DuecanaliNoDspBasedModel
	{
		public DuecanaliNoDsp1604() : base("1604-Q1604", "1604") { }

		public override double GetMaxOutputVoltage(ImpedanceLevel impedanceLevel, VoltageClipLevel voltageClipLevel, bool modeTwoOhmEnableStatus)
		{
			switch (impedanceLevel)
			{
				case ImpedanceLevel.Level8Ohm:
					// With the two-ohm mode enabled, the 8-ohm limit drops from 114 to 85.
					return modeTwoOhmEnableStatus ? 85 : 114;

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
