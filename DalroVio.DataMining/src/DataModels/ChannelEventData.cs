/*
 * Records an entity event tied to one channel, adding the channel index as a text entry after the
 * inherited event and entity entries.
 */
using System.Collections.Generic;
using Strings;

namespace DalroVio.DataMining.DataModels
{
	[UsedImplicitly]
	public class ChannelEventData : EntityEventData
	{
		public int ChannelIndex { get; private set; }

		public ChannelEventData(EventsIds eventId, int channelIndex, string entityId, string modelId, string fwVersion) : base(eventId, entityId, modelId, fwVersion)
		{
			ChannelIndex = channelIndex;
		}

		protected override void InternalToDictionary(ref Dictionary<string, string> dict)
		{
			base.InternalToDictionary(ref dict);
			// Assigning through the indexer replaces any earlier value stored under this key.
			dict[StringTable.GetString41()] = ChannelIndex.ToString();
		}
	}
}
