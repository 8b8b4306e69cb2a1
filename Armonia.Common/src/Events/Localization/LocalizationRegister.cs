using System;

using DalroVio.Collections.Threading;
using DalroVio.Globalization;

namespace Armonia.Common.Events.Localization
{
	/// <summary>
	/// Manages localization based on a single string key and <see cref="LocalizationSource">LocalizationSource</see> pair.
	/// The idea is to abstract the string key and the <see cref="LocalizationSource">LocalizationSource</see> in order to manage them all together.
	/// This class is normaly used to manage EventIds and EventGroupIdentifiers.
	/// </summary>
	public class LocalizationRegister
	{
		/// <summary>
		/// Gets the <see cref="LocalizationRegister"/> containing the localization data of the Events.
		/// </summary>
		public static LocalizationRegister Events { get { return EventsInstancer._Instance; } }
		/// <summary>
		/// Gets the <see cref="LocalizationRegister"/> containing the localization data of the EventGroups.
		/// </summary>
		public static LocalizationRegister EventGroups { get { return EventGroupsInstancer._Instance; } }

		/// <summary>
		/// Keyed by the raw event or group identifier as passed to Register, without the prefix, so
		/// lookups must use the same unprefixed value.
		/// </summary>
		private readonly ThreadSafeDictionary<string, LocalizationData> m_EventIdRegister = new ThreadSafeDictionary<string, LocalizationData>();

		private readonly string m_Prefix;

		/// <summary>
		/// Fallback source shared by every register, built from this assembly's name and a table
		/// named "LocalizationTable"; used for any value never registered.
		/// </summary>
		private static readonly LocalizationSource m_DefaultLocalizationSource = new LocalizationSource(typeof(LocalizationRegister).Assembly.GetName().Name, "LocalizationTable");

		/// <summary>
		/// This constructor is private to prevent having to check if the prefix is null, empty or whitespace.
		/// In this way all the entries in this class are in the Event.Register always using the complete key.
		/// </summary>
		private LocalizationRegister(string prefix)
		{
			if (prefix == null)
			{
				// A null prefix becomes empty so that ExtractKey can concatenate without a null
				// check and returns the bare value.
				prefix = string.Empty;
			}
			m_Prefix = prefix;
		}

		/// <summary>
		/// Puts logically together a value with its complete textkey and localizationsource.
		/// </summary>
		public void Register(string value, string baseKey, LocalizationSource source)
		{
			// The first registration for a value wins; later calls with a different key or source
			// are silently ignored. Check and add are two separate calls, so two threads
			// registering the same value at once may both pass the check.
			if (!m_EventIdRegister.ContainsKey(value))
			{
				// LocalizationData throws here when baseKey is null or empty or source is null, so
				// an invalid registration fails at Register time rather than at lookup.
				m_EventIdRegister.Add(value, new LocalizationData(baseKey, source));
			}
		}

		/// <summary>
		/// Extracts the complete textkey for a value previously registered.
		/// </summary>
		public string ExtractKey(string value)
		{
			LocalizationData localizationData;
			if (!m_EventIdRegister.TryGetValue(value, out localizationData))
			{
				// Unregistered values get a derived key, e.g. "2001" in EventGroups yields
				// "EVENT_GROUP_ID_2001" and in Events yields "EVENT_ID_2001".
				return m_Prefix + value;
			}
			// A registered key is returned as given, with no prefix added.
			return localizationData.Key;
		}

		/// <summary>
		/// Extracts the complete localizationsource for a value previously registered.
		/// </summary>
		public LocalizationSource ExtractLocalizationSource(string value)
		{
			LocalizationData localizationData;
			if (!m_EventIdRegister.TryGetValue(value, out localizationData))
			{
				return m_DefaultLocalizationSource;
			}
			return localizationData.Source;
		}


		/// <summary>
		/// Nested holder classes defer creating each instance until its own property is first read,
		/// and the runtime guarantees the initializer runs once.
		/// </summary>
		private static class EventGroupsInstancer
		{
			internal static readonly LocalizationRegister _Instance = new LocalizationRegister("EVENT_GROUP_ID_");
		}
		private static class EventsInstancer
		{
			internal static readonly LocalizationRegister _Instance = new LocalizationRegister("EVENT_ID_");
		}

		/// <summary>
		/// Class used to group a string key with a localizationsource.
		/// </summary>
		private class LocalizationData
		{
			public string Key { get; private set; }
			public LocalizationSource Source { get; private set; }

			/// <summary>
			/// Constructs a new instance of the <see cref="LocalizationData"/> class.
			/// </summary>
			public LocalizationData(string key, LocalizationSource source)
			{
				// Rejects empty as well as null, since an empty key could never resolve to a
				// translation.
				if (string.IsNullOrEmpty(key))
				{
					throw new ArgumentException("The localziation key must not be null or empty", nameof(key));
				}
				if (source == null)
				{
					throw new ArgumentNullException(nameof(source));
				}

				Key = key;
				Source = source;
			}
		}
	}
}
