using System;

using it.aldalia.Framework.Client.Search;

namespace it.aldalia.Framework.Client
{
	/// <summary>
	/// Factory per ottenere DataFinder.
	/// </summary>
	public class DataFinderFactory
	{
		private static DataFinderFactory instance = null;
		private IDataFinderProvider provider = null;

		protected DataFinderFactory ()
		{
		}

		public static DataFinderFactory Instance
		{
			get
			{
				// Lazy singleton with no locking: concurrent first calls can each build an
				// instance. The first build always installs a DataFinderProvider.
				if ( instance == null )
				{
					instance = new DataFinderFactory ();
					DataFinderFactory.Instance.Provider = new DataFinderProvider();
				}
				return instance;
			}
		}

		/// <summary>
		/// Replacing Provider changes which finders every later CreateDataFinder call returns;
		/// setting null makes those calls throw.
		/// </summary>
		public IDataFinderProvider Provider
		{
            get { return this.provider; }
            set { this.provider = value; }
		}

		/// <summary>
		/// Metodo che restituisce un DataFinder a partire da una Guid, per recuperare i dati.
		/// </summary>
		/// <param name="queryGuid">Identificativo del DataFinder</param>
		/// <returns>Il DataFinder se esiste</returns>
		public virtual IDataFinder CreateDataFinder(Guid queryGuid)
		{
			// The check reads the field, while the call goes through the property, which a
			// subclass cannot override here, so both see the same value.
			if (provider == null) throw new Exception("Nessun DataFinderProvider impostato!");
			return this.Provider.Get(queryGuid);
		}

		/// <summary>
		/// Metodo che restituisce un DataFinder a partire da una Type, per recuperare i dati.
		/// </summary>
		/// <param name="type">Tipo del DataFinder</param>
		/// <returns>Il DataFinder se esiste</returns>
		public virtual IDataFinder CreateDataFinder(Type type)
		{
            if (provider == null) throw new Exception("Nessun DataFinderProvider impostato!");
			return this.Provider.Get(type);
		}
	}
}
