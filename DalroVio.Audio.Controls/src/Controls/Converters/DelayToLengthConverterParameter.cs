using DalroVio.Globalization;

namespace DalroVio.Audio.Controls.Converters
{
	public class DelayToLengthConverterParameter
	{
		/// <summary>
		/// Gets or sets the current unit measure of the delay
		/// </summary>
		public UnitMeasure CurrentUnitMeasure
		{
			get; set;
		}
		
		/// <summary>
		/// Gets or sets the <see cref="MeasureSystem"/> to use
		/// </summary>
		public MeasureSystem System 
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the sound speed in m/s
		/// </summary>
		public double SoundSpeed
		{
			get; set;
		}


		public DelayToLengthConverterParameter()
		{
			this.System = MeasureSystem.International;
			// 343 m/s is the usual speed of sound in air at about 20 °C.
			this.SoundSpeed = 343; // default
			this.CurrentUnitMeasure = UnitMeasure.Second; // default
		}
		
		public DelayToLengthConverterParameter(MeasureSystem system, double soundSpeed)
		{
			this.System = system;
			this.SoundSpeed = soundSpeed;
			this.CurrentUnitMeasure = UnitMeasure.Second; // default
		}

		public override string ToString()
		{
			// The text shows only the system and the speed, not CurrentUnitMeasure.
			return this.System + " " + this.SoundSpeed;
		}
	}
}
