using System;
using System.ComponentModel;
using System.Collections.Generic;
using it.aldalia.Framework.Commons.Configuration;

namespace it.aldalia.Framework.Client.Search
{
	/// <summary>
	/// Both Guids default to Guid.Empty until set, so StringId then returns the all-zero form.
	/// </summary>
	[Serializable]
	public class QueryDescription : INotifyPropertyChanged, IConfigurationEntry
	{
		Guid id;
		Guid serverQueryId;
		/// <summary>
		/// Fields starts as an empty list; the setter accepts null and raises no PropertyChanged.
		/// </summary>
		List<Field> fields = new List<Field>();

		public QueryDescription()
		{
		}

		/// <summary>
		/// Identificativo della query lato server
		/// </summary>
		public Guid ServerQueryId
		{
			get
			{
				return this.serverQueryId;
			}
			set
			{
				this.serverQueryId = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ServerQueryId"));
			}
		}
		
		/// <summary>
		/// Identificativo univoco della query.
		/// Si deve impostare quando è necessario reperire dati provenienti da sorgenti eterogenee,
		/// viene utilizzato all'interno del Registry per trovare il dato di cui si ha bisogno
		/// </summary>
		public Guid Id
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Id"));
			}
		}

		/// <summary>
		/// Array che contiene i campi utilizzati per la creazione di una query, si può definire una lista limitata di campi
		/// </summary>
		public List<Field> Fields
		{
			get
			{
				return this.fields;
			}
			set
			{
				this.fields = value;
			}
		}

		/// <summary>
		/// Guid dell'oggetto espresso come stringa
		/// </summary>
		public string StringId
		{
			get
			{
				return Id.ToString();
			}
			// Read-only in effect: writes are ignored and the value always follows Id.
			set {}
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		#endregion
	}
}
