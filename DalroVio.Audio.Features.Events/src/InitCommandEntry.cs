using System;
using System.ComponentModel;

namespace DalroVio.Audio.Features.Events
{
	/// <summary>
	/// One editable line of the modem's AT set-up commands in the modem set-up list.
	/// </summary>
	public class InitCommandEntry : INotifyPropertyChanged
	{
		private string m_Value;

		public event PropertyChangedEventHandler PropertyChanged;

		public InitCommandEntry()
			: this(String.Empty)
		{
		}

		public InitCommandEntry(string value)
		{
			m_Value = value;
		}

		public string Value
		{
			get { return m_Value; }
			set
			{
				if (m_Value == value)
					return;
				m_Value = value;
				PropertyChangedEventHandler handler = PropertyChanged;
				if (handler != null)
					handler(this, new PropertyChangedEventArgs("Value"));
			}
		}
	}
}
