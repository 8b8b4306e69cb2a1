/*
 * Turns event log entries into ArmoniaEvent objects for display, filling in localized description,
 * group description and severity text. Each description resolves a localization source and a key
 * through converters under the current UI culture, then looks the text up in LocalizationManager.
 * Event descriptions also have the entry's data formatted into them. The file also holds a helper
 * that resets an event's date, priority and type, and a generic helper that removes matching items
 * from a non-generic list.
 */
using System.Globalization;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Audio.Extensions.HealthPlus.Localization;
using DalroVio.Events.Logging;
using DalroVio.Events.Manager;
using DalroVio.Globalization;
using DalroVio.Events;
using DalroVio.Events.Enums;
using DalroVio.Globalization.Enums;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Text;

using global::Armonia.Common.Converters.Localization;
using global::Armonia.Common.Events;

using Caliburn.Micro;

using Syncfusion.UI.Xaml.Grid;

using Armonia.UI;
using System.Windows.Controls;
using DalroVio.Windows;
using System.Windows;
using DalroVio.Windows.Extensions;
using Armonia.Common;

namespace DalroVio.Audio.Extensions.HealthPlus {
	internal static class Extensions
	{
		
	    /// <summary>
	    /// Used only for the first, severity-specific lookup in GenerateArmoniaEventDescription. A
	    /// null result from that lookup triggers the retry without severity.
	    /// </summary>
	    static readonly MissingLocalizationPolicy m_missingLocalizationUseCustom = new MissingLocalizationPolicy(MissingLocalizationBehaviour.UseCustom, FallbackValueStrategy.RawValue);
			 
		#region Events 

		/// <summary>
		/// Changes the given instance in place and returns it. It clears Date, empties Priority and
		/// forces Information type.
		/// </summary>
		public static ArmoniaEvent AsChildren (this ArmoniaEvent armoniaEvent)
		{
			armoniaEvent.Date = null;
			armoniaEvent.Priority = string.Empty;
			armoniaEvent.EventType = EventType.Information;

			return armoniaEvent;
		}

		public static string GenerateArmoniaEventDescription (EventLogEntry eventLog)
		{
			var eventsource = EventIdToSourceConverter.Default.Convert (eventLog.EventId, null, null, CultureInfo.CurrentUICulture)
				as LocalizationSource;
			if (eventsource == null)
			{
				return string.Empty;
			}

			// The severity name is passed as the converter parameter, so the first key tried is
			// specific to the entry's severity.
			var eventkey = EventLogEntryToKeyConverter.Default.Convert (eventLog, null, eventLog.Severity.ToString (), CultureInfo.CurrentUICulture)
				as string;
			if (string.IsNullOrEmpty (eventkey))
			{
				return string.Empty;
			}

			var rv = LocalizationManager.GetResource<string> (eventsource, eventkey, m_missingLocalizationUseCustom, null);
			// When the severity-specific text is not found, the key is rebuilt without a parameter
			// and looked up with the default policy.
			if (rv == null)
			{
				eventkey = EventLogEntryToKeyConverter.Default.Convert (eventLog, null, null, CultureInfo.CurrentUICulture)
				as string;
				if (string.IsNullOrEmpty (eventkey))
				{
					return string.Empty;
				}
				rv = LocalizationManager.GetResource<string> (eventsource, eventkey);
			}

			// With no data, the text is returned unformatted, so braces in it are never read as
			// placeholders.
			if (eventLog.Data.Count == 0)
			{
				return rv;
			}

			// string.Format throws on malformed braces or on placeholders beyond the data count.
			// For example, "{0} of {1}" with one data item lands in the catch, which returns the
			// unformatted text.
			try
			{
				return string.Format (rv, eventLog.Data.ToArray ());
			}
			catch
			{
				return rv;
			}
		}

		/// <summary>
		/// Follows the same pattern for the event group, passing "Name" as the key parameter. It
		/// returns an empty string when the source or key cannot be resolved.
		/// </summary>
		public static string GenerateArmoniaEventGroupDescription (EventLogEntry eventLog)
		{
		    var eventGroupSource =
		        EventGroupIdToSourceConverter.Default.Convert(eventLog.EventGroupId, null, null,
		            CultureInfo.CurrentUICulture) as LocalizationSource;
		    if (eventGroupSource == null)
		    {
		        return "";
		    }
		    var eventGroupKey =
		        EventGroupIdToKeyConverter.Default.Convert(eventLog.EventGroupId, null, "Name",
		            CultureInfo.CurrentUICulture) as string;
		    if (string.IsNullOrEmpty(eventGroupKey))
		    {
		        return "";
		    }
		    return LocalizationManager.GetResource<string>(eventGroupSource, eventGroupKey);
		}

		/// <summary>
		/// Matches are copied to a list before any removal, so the list is never changed while it
		/// is being enumerated. Cast&lt;T&gt; throws if an element is not a T. For example,
		/// [1,2,3,4] with an even-number test removes 2 and 4 and returns 2.
		/// </summary>
		public static int RemoveWhere<T>( this IList coll, Func<T,bool> condition)
		{
		    var junk = coll.Cast<T>().Where(condition).ToList();
            foreach (var o in junk)
                coll.Remove(o);

		    return junk.Count;
		}
			    
        /// <summary>
        /// Both descriptions are computed eagerly. A severity outside Low, Medium and Alarm makes
        /// ToSeverityString throw out of this method.
        /// </summary>
        public static ArmoniaEvent ToArmoniaEvent(this EventLogEntry eventLog)
        {
            return new ArmoniaEvent()
            {
                Date = eventLog.Timestamp,
                Priority = eventLog.Severity.ToSeverityString(),
                EventId = eventLog.EventId,
                EventGroupId = eventLog.EventGroupId,
                Data = eventLog.Data,
                EventType = eventLog.EventType,
                LogEntry = eventLog,
                                
                Description = GenerateArmoniaEventDescription(eventLog),
                GroupDescription = GenerateArmoniaEventGroupDescription(eventLog),
                ArmoniaEventModel = new ArmoniaEventModel
                {
                    Name = eventLog.Source,
                    Device = eventLog.SourceDetails
                }
            };
        }
         
		/// <summary>
		/// Only these three severities map to localized text. Any other value throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static string ToSeverityString (this Severity severity)
		{
			switch (severity)
			{
				case Severity.Low:
					return LocalizationManager.GetResource<string> (TextKeysHealthPlus.TEXT_Low);
				case Severity.Medium:
					return LocalizationManager.GetResource<string> (TextKeysHealthPlus.TEXT_Medium);
				case Severity.Alarm:
					return LocalizationManager.GetResource<string> (TextKeysHealthPlus.TEXT_Alarm);
				default:
					throw new ArgumentOutOfRangeException ("severity", severity, null);
			}
		}
        
		#endregion Events
	}
	
}
