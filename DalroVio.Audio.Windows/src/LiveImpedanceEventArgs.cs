namespace DalroVio.Audio.Windows
{
	using System;
	using System.Collections.Generic;
	
	/// <summary>
	/// Event args for <see cref="IAudioSystem.LiveImpedance"/>
	/// </summary>
	public class LiveImpedanceEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the impedance magnitudes.
		/// </summary>
		public IEnumerable<float> Magnitude { get; private set; }

		/// <summary>
		/// Gets the impedance phases.
		/// </summary>
		public IEnumerable<float> Phase { get; private set; }

		/// <summary>
		/// Gets the impedance variance.
		/// </summary>
		public IEnumerable<float> Variance { get; private set; }

		/// <summary>
		/// Gets the frequency steps.
		/// </summary>
		public IEnumerable<float> Frequency { get; private set; }

		/// <summary>
		/// Value that indicates whether the impedance has been executed or is running.
		/// </summary>
		public bool Executed { get; set; }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="LiveImpedanceEventArgs" /> class.
		/// </summary>
		/// <param name="magnitude">The impedance magnitudes.</param>
		/// <param name="phase">The impedance phases.</param>
		/// <param name="variance">The impedance variance.</param>
		/// <param name="frequency">The frequency steps.</param>
		public LiveImpedanceEventArgs(
			IEnumerable<float> magnitude, 
			IEnumerable<float> phase, 
			IEnumerable<float> variance, 
			IEnumerable<float> frequency)
		{
			// The sequences are stored as given, not copied, so they can be enumerated lazily
			// later.
			Magnitude = magnitude;
			Frequency = frequency;
			Phase = phase;
			Variance = variance;
			// Each event starts as not executed.
			Executed = false;
		}
	}
}
