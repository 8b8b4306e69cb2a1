using DalroVio.Audio.Common.KAESOP;

namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Represents the status of an AES3 stream.
	/// </summary>
	public class AES3StreamStatus
	{
		/// <summary>
		/// The counters and frequency are stored exactly as received, so Errors can be compared
		/// against Checks to judge stream quality.
		/// </summary>
		public AES3StreamStatus(int errors, int checks, int directionChanges, DirectionState direction, bool signalPresence, double streamFrequency)
		{
			Errors = errors;
			Checks = checks;
			DirectionChanges = directionChanges;
			Direction = direction;
			IsSignalPresent = signalPresence;
			StreamFrequency = streamFrequency;
		}

		/// <summary>
		/// Gets the number of errors found in the audio stream.
		/// </summary>
		public int Errors { get; private set; }

		/// <summary>
		/// Gets the number of checks performed on the received audio stream.
		/// </summary>
		public int Checks { get; private set; }

		/// <summary>
		/// Gets the number of times the direction has changed.
		/// </summary>
		public int DirectionChanges { get; private set; }

		/// <summary>
		/// Gets the direction state (<see cref="DirectionState.In"/> or <see cref="DirectionState.Out"/>).
		/// </summary>
		public DirectionState Direction { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the audio signal is present.
		/// </summary>
		public bool IsSignalPresent { get; private set; }

		/// <summary>
		/// Gets a value indicating the sampling frequency of the audio stream.
		/// </summary>
		public double StreamFrequency { get; private set; }
	}
}
