using System;

using it.aldalia.Framework.Client.Configuration;

namespace it.aldalia.Framework.Client.Search
{
	/// <summary>
	/// Provider per i datafinder.
	/// </summary>
	public class DataFinderProvider : IDataFinderProvider
	{
		private IDataFinder plainDataFinder = null;

		public IDataFinder Get(Type type)
		{
			// Resolution by type is delegated to ServiceProviderFactory and is not cached here.
			return ServiceProviderFactory.Instance.GetService(type);
		}

		public IDataFinder Get(Guid guid)
		{
			Type instType = null;

			// cerco nel config se le query degli elenchi sono personalizzate o se dobbiamo inserire quelle standard
			if (this.plainDataFinder == null)
			{
				if (!string.IsNullOrEmpty(SearchConfigSection.Instance.DataFinderSearchClassName))
				{
					// Type.GetType returns null for a name it cannot resolve, so a wrong class
					// name silently falls back to DefaultDataFinder.
					instType = System.Type.GetType(SearchConfigSection.Instance.DataFinderSearchClassName);
				}
                //Nessun DataFinder personalizzato trovato
                if (instType == null)
                {
                    plainDataFinder = new DefaultDataFinder();
                    return plainDataFinder;
                }
                // The configured type needs a public parameterless constructor and must implement
                // IDataFinder, or this throws.
                plainDataFinder = (IDataFinder)Activator.CreateInstance(instType);
			}

			return plainDataFinder;
		}
		
	}
}
