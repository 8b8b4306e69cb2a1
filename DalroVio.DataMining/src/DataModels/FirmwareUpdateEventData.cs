/*
 * Records a completed firmware update: the event id is fixed, the new version fills the inherited
 * firmware field, and the starting version is kept separately.
 */
using System.Collections.Generic;
using Strings;

namespace DalroVio.DataMining.DataModels
{
	[UsedImplicitly]
	public class FirmwareUpdateEventData : EntityEventData
	{
		/// <summary>
		/// The starting fw version
		/// </summary>
		private readonly string _origin;

		public string OriginFwVersion => this._origin;

		public FirmwareUpdateEventData(string entityId, string modelId, string startingFwVersion, string actualFwVersion) :
			base(EventsIds.FirmwareUpdateCompleted, entityId, modelId, actualFwVersion)
		{
			this._origin = startingFwVersion;
		}

		protected override void InternalToDictionary(ref Dictionary<string, string> dict)
		{
			base.InternalToDictionary(ref dict);
			// Added after the base entries, so it wins if it shares a key with them.
			dict[StringTable.GetString42()] = OriginFwVersion;
		}
	}
}
