namespace Armonia.Common.Events
{
	/// <summary>
	/// Collects all the possible EventGroupIdentifiers of this application.
	/// </summary>
	public static class EventGroupIdentifiers
	{
		/// <summary>
		/// Gets the EventGroupIdentifier related to the <see cref="EventGroupType.ApplicationRunning"/> group.
		/// </summary>
		public static string ApplicationRunning { get { return "1000"; } }
		/// <summary>
		/// Gets the EventGroupIdentifier related to the <see cref="EventGroupType.ImpedanceOutOfRange"/> group.
		/// </summary>
		public static string ImpedanceOutOfRange { get { return "2001"; } }
		/// <summary>
		/// Gets the EventGroupIdentifier related to the <see cref="EventGroupType.LinkLost"/> group.
		/// </summary>
		public static string LinkLost { get { return "3001"; } }
		/// <summary>
		/// Gets the EventGroupIdentifier related to the <see cref="EventGroupType.HighTemperature"/> group.
		/// </summary>
		public static string HighTemperature { get { return "4001"; } }
		/// <summary>
		/// Gets the EventGroupIdentifier related to the <see cref="EventGroupType.MainsLost"/> group.
		/// </summary>
		public static string MainsLost { get { return "5001"; } }
		/// <summary>
		/// Gets the EventGroupIdentifier related to the <see cref="EventGroupType.AES3Lost"/> group.
		/// </summary>
		public static string AES3Lost { get { return "5015"; } }
		/// <summary>
		/// Gets the EventGroupIdentifier related to the <see cref="EventGroupType.Protection"/> group.
		/// </summary>
		public static string Protection { get { return "6001"; } }
		/// <summary>
		/// Gets the EventGroupIdentifier related to the <see cref="EventGroupType.GpoAlarmOutOfRange"/> group.
		/// </summary>
		public static string GpoAlarmOutOfRange { get { return "7001"; } }
		/// <summary>
		/// Gets the EventGroupIdentifier related to the <see cref="EventGroupType.HwFault"/> group.
		/// </summary>
		public static string HwFault { get { return "8001"; } }
		/// <summary>
		/// Gets the EventGroupIdentifier related to the <see cref="EventGroupType.Clip"/> group.
		/// </summary>
		public static string Clip { get { return "9001"; } }
		/// <summary>
		/// Gets the EventGroupIdentifier related to the <see cref="EventGroupType.PilotTone"/> group.
		/// </summary>
		public static string PilotTone { get { return "1001"; } }
		/// <summary>
		/// Gets the EventGroupIdentifier of the excessive-damping group (value not given by the sources).
		/// </summary>
		public static string ExcessiveDamping { get { return "10001"; } }
		/// <summary>
		/// Gets the EventGroupIdentifier of the power-redundancy group (value not given by the sources).
		/// </summary>
		public static string PowerRedundancy { get { return "11001"; } }
		/// <summary>
		/// Gets the EventGroupIdentifier of the easy-swap group (value not given by the sources).
		/// </summary>
		public static string EasySwap { get { return "12001"; } }
	}

}
