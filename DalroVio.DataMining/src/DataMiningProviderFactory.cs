using DalroVio.DataMining.DataModels;

namespace DalroVio.DataMining
{
	public class DataMiningProviderFactory
	{
		/// <summary>
		/// Gets a provider instance using the specified <see cref="DataMiningProvider" />.
		/// </summary>
		/// <param name="provider">The provider enum.</param>
		/// <param name="settings">Provider specific settings string.</param>
		/// <returns>IDataMiningProvider.</returns>
		[UsedImplicitly]
		public static IDataMiningProvider GetProvider(DataMiningProvider provider, string settings)
		{
			IDataMiningProvider result;
			// Only ApplicationInsight selects the monitoring provider; every other enum value,
			// including any added later, falls through to the bulk JSON provider, and the settings
			// string becomes its server URL.
			if (provider == DataMiningProvider.ApplicationInsight)
				result = new MicrosoftInsightProvider(settings);
			else
				result = new ElasticSearchProvider(settings);
			return result;
		}
	}
}
