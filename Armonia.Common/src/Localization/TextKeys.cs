using System;
using DalroVio.Audio.Common.Localization;
using DalroVio.Collections.ObjectModel;

namespace Armonia.Common.Localization
{
	/// <summary>
	/// Class is needed to avoid having hard coded text keys.
	/// These keys are specifically chosen for this application.
	/// </summary>
	public static class TextKeys
	{
		/// <summary>
		/// Gets the <see cref="TextKeys2" /> singleton instance.
		/// </summary>
		public static TextKeys2 Instance { get; private set; }

		/// <summary>
		/// Declaring an explicit static constructor also stops the runtime from running the
		/// initializer earlier than the first access, which the static Obsolete properties do not
		/// need but Instance relies on being set exactly once.
		/// </summary>
		static TextKeys()
		{
			// The static constructor runs once, before the first access to any member of TextKeys,
			// so Instance is never null when read through this class; the private setter keeps it
			// fixed afterwards.
			Instance = new TextKeys2();
		}

		/// <summary>
		/// Gets the string used to describe the community preset
		/// </summary>
		[Obsolete]
		public static string CommunityPresetDescription { get { return "TEXT_CommunityPreset"; } }

		/// <summary>
		/// Gets the string used to describe the Devices header
		/// </summary>
		[Obsolete]
		public static string Devices { get { return "HEADER_Devices"; } }

		/// <summary>
		/// Gets the string used to describe the manufacturer preset
		/// </summary>
		[Obsolete()]
		public static string ManufacturerPresetDescription { get { return "TEXT_ManufacturerPreset"; } }

		/// <summary>
		/// Gets the string used to describe the Powersoft preset
		/// </summary>
		[Obsolete()]
		public static string PowersoftPresetDescription { get { return "TEXT_PowersoftPreset"; } }

		/// <summary>
		/// Gets the string used to describe the User preset
		/// </summary>
		[Obsolete()]
		public static string UserPresetDescription { get { return "TEXT_UserPreset"; } }

		/// <summary>
		/// Gets the string used to describe that sync  is mandatory
		/// </summary>
		[Obsolete()]
		public static string SynchronizationMustBeEnabled { get { return "TEXT_SynchronizationMustBeEnabled"; } }

		/// <summary>
		/// Gets the string used to describe that sysnc  should be enabled
		/// </summary>
		[Obsolete()]
		public static string SynchronizationShouldBeEnabled { get { return "TEXT_SynchronizationShouldBeEnabled"; } }

		/// <summary>
		/// Gets the string used to turn something on.
		/// </summary>
		[Obsolete()]
		public static string TurnOn { get { return "TEXT_TurnOn"; } }

		/// <summary>
		/// Gets the string used for working offline.
		/// </summary>
		[Obsolete()]
		public static string WorkOffline { get { return "TEXT_WorkOffline"; } }

		/// <summary>
		/// Gets the string used for the system will be converted
		/// </summary>
		[Obsolete()]
		public static string SystemWillBeConverted { get { return "TEXT_SystemWillBeConverted"; } }

		/// <summary>
		/// Gets the string used to describe if the update is supported from the given firmware.
		/// </summary>
		[Obsolete()]
		public static string UpdateSupportedFromFirmware { get { return "TEXT_UpdateSupportedFromFirmware"; } }

	}

	/// <summary>
	/// Class is needed to avoid having hard coded text keys.
	/// Common keys can be found in Powersoft.Common.Localization.CommonTextKeys
	/// </summary>
	public class TextKeys2 : AudioCommonTextKeys
	{
		/// <summary>
		/// Gets the string used to send data to Powersoft
		/// </summary>
		public static string SendToPowersoft { get { return "MESSAGEBOX_SendToPowersoft"; } }

		/// <summary>
		/// Gets the string used to say that the current device is linked to one or more groups or zones
		/// </summary>
		public static string TEXT_LinkedToGroupOrZone { get { return "TEXT_LinkedToGroupOrZone"; } }

		/// <summary>
		/// Gets the string used for the Ethernet device communication way.
		/// </summary>
		public static string Ethernet { get { return "COMMON_Ethernet"; } }

		/// <summary>
		/// Gets the string used for the localization of a generic Named class with a description.
		/// </summary>
		public static string NamedExplanation { get => "TEXT_NamedExplanation"; }

		/// <summary>
		/// Gets the string used for the Serial device communication way.
		/// </summary>
		public static string Serial { get { return "COMMON_Serial"; } }

	}
}
