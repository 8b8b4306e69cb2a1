using System;
using System.Collections.Generic;
using Strings;

namespace DalroVio.DataMining.DataModels
{
	/// <summary>
	/// Base event record; subclasses add fields by overriding InternalToDictionary and calling the
	/// base first.
	/// </summary>
	[UsedImplicitly]
	public class EventData
	{
		public EventsIds EventId { get; private set; }

		/// <summary>
		/// Gets the event time stamp.
		/// </summary>
		/// <value>The event time stamp.</value>
		public DateTime TimeStamp { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="EventData"/> class.
		/// </summary>
		/// <param name="eventId">The event identifier.</param>
		public EventData(EventsIds eventId)
		{
			this.EventId = eventId;
			// Local time is recorded, unlike the UTC timestamps of the bulk envelopes.
			this.TimeStamp   = DateTime.Now;
		}

		/// <summary>
		/// Returns a dictionary that representes the current object
		/// </summary>
		/// <returns></returns>
		[Pure]
		[NotNull]
		public Dictionary<string, string> ToDictionary()
		{
			var dict = new Dictionary<string, string>();
			// Builds a new dictionary on every call, so callers can modify the result without
			// affecting the event.
			InternalToDictionary(ref dict);
			return dict;
		}

		protected virtual void InternalToDictionary([NotNull] ref Dictionary<string, string> dict)
		{
			// The event id is sent as its numeric value, so renaming enum members keeps reports
			// stable while renumbering does not.
			dict[StringTable.GetString3()]     = ((int) EventId).ToString();
			dict[StringTable.GetString4()] = TimeStamp.ToString(StringTable.GetString5());
		}
	}
}
