using System.ComponentModel;

namespace Armonia.UI.ViewModels.Models
{
	/// <summary>
	/// Data about a NIC card
	/// </summary>
	public class NICDetails : INotifyPropertyChanged
	{
		/// <summary>
		/// NIC card name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// NIC card ID
		/// </summary>
		public string ID { get; private set; }

		/// <summary>
		/// NIC card address
		/// </summary>
		public string Address { get; private set; }

		/// <summary>
		/// NIC card status
		/// </summary>
		public NICState Status
		{
			get { return m_state; }
			set 
			{
				// Notifies only on a real change, so setting the same state again raises no event.
				if (m_state != value)
				{
					m_state = value;
					OnPropertyChanged("Status"); 
				}
			}
		}

		/// <summary>
		/// NIC card type
		/// </summary>
		public NICType Type { get; private set; }

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="id">NIC card id</param>
		/// <param name="name">NIC card name</param>
		/// <param name="address">NIC card address</param>
		/// <param name="status">NIC card status</param>
		/// <param name="type">NIC card type</param>
		public NICDetails(string id, string name, string address, NICState status, NICType type)
		{
			ID = id;
			Name = name;
			Address = address;
			// Sets the field rather than Status, so building the object raises no PropertyChanged.
			m_state = status;
			Type = type;
		}

		/// <summary>
		/// Raises the PropertyChanged event
		/// </summary>
		/// <param name="propertyName">Property name containing new data</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Copies the handler first so one removed between the null check and the call cannot
			// make the call fail.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Property changed event to notify on NIC state change
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		private NICState m_state;

		/// <summary>
		/// Static reference for all nic details
		/// </summary>
		public static readonly NICDetails All = new NICDetails(string.Empty, "All devices", "-", NICState.Undefined, NICType.undefined);
	}
}
