/*
 * A record with a tone's frequency and gain plus the warning and error deltas held by
 * MeasureWithDelta, which converts to and from a BaseStatus registry. GetStatus adds two keys to
 * the base status, and FromStatus reads the same keys back.
 */
using DalroVio.Audio.Entities;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.HealthPlus.Models.Config
{
	public record SPLToneConfig(int Frequency, double Gain, double DeltaWarning, double DeltaError) : MeasureWithDelta(DeltaWarning, DeltaError)
	{
		public static DalroVio.Audio.Extensions.HealthPlus.Models.Config.SPLToneConfig FromStatus(DalroVio.Entities.BaseStatus status)
		{
			#region custom code here
			MeasureWithDelta.GetInfoFromStatus(status, out double delta, out double deltaError);
			// The casts expect the stored values to be int and double, which is how GetStatus
			// writes them.
			return new DalroVio.Audio.Extensions.HealthPlus.Models.Config.SPLToneConfig(
							(int)status.Registry[nameof(Frequency)],
							(double)status.Registry[nameof(Gain)],
							delta,
							deltaError);
			#endregion
		}
		public override BaseStatus GetStatus()
		{
			DalroVio.Entities.BaseStatus baseStatus = base.GetStatus();
			// The keys come from nameof, so renaming a property changes the key on both the read
			// side and the write side.
			baseStatus.Registry[nameof(Frequency)] = Frequency;
			baseStatus.Registry[nameof(Gain)] = Gain;
			return baseStatus;
		}
	}
}
