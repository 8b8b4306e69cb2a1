namespace DalroVio.Audio.Extensions.GreyBoxes.SystemConfiguration
{
	#region [ Usings ]

	using DalroVio.Audio.Common;

	#endregion


	/// <summary>
	/// The constants the grey-box helper applies to an amplifier.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// The channel lock codes (<see cref="CASLCodes.CASL"/>).
		/// </summary>
		public static readonly CASLCodes CASL = new CASLCodes();
	}


	/// <summary>
	/// The code a grey-box leg locks its amplifier channel with. The sources do not give its value: it is made from
	/// its name by the program's own rule for lock codes (<see cref="Utilities.ExtractCodeFromPassword"/>).
	/// </summary>
	public sealed class CASLCodes
	{
		public ushort CASL { get; } = nameof(CASL).ExtractCodeFromPassword();
	}
}
