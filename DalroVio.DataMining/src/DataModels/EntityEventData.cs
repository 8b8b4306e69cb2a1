using System.Collections.Generic;
using Strings;

namespace DalroVio.DataMining.DataModels
{
	/// <summary>
	/// Event tied to one remote entity, carrying its id, model and firmware version alongside the
	/// base event fields.
	/// </summary>
	[UsedImplicitly]
	public class EntityEventData : EventData
	{
		public string EntityId { get; private set; }

		/// <summary>
		/// The entity model
		/// </summary>
		public string ModelId { get; private set; }

		/// <summary>
		/// The entity fw version
		/// </summary>
		public string FwVersion { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="EntityEventData"/> class.
		/// </summary>
		/// <param name="eventId">The event identifier.</param>
		/// <param name="entityId">The entity identifier.</param>
		/// <param name="modelId">The model identifier.</param>
		/// <param name="fwVersion">The fw version.</param>
		public EntityEventData(EventsIds eventId, string entityId, string modelId, string fwVersion) : base(eventId)
		{
			EntityId  = entityId;
			ModelId   = modelId;
			FwVersion = fwVersion;
		}

		protected override void InternalToDictionary(ref Dictionary<string, string> dict)
		{
			// Base keys are written first, so an entity key equal to a base key would replace the
			// base value.
			base.InternalToDictionary(ref dict);
			dict[StringTable.GetString39()]     = EntityId;
			// Shares its model key with the entity trace properties, so both kinds of record use
			// the same name for the model.
			dict[StringTable.GetString27()]   = ModelId;
			dict[StringTable.GetString33()] = FwVersion;
		}
	}
}
