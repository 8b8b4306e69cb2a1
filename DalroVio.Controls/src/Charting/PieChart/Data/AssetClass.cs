/*
 * Holds the observable data for one pie slice: a name, a value, a saved value, a colour, a format
 * string and a filter flag. Each setter returns early when the new value equals the old one, and
 * otherwise stores it and raises PropertyChanged through PropertyChangedBase with the property's
 * name as a string literal. MissingAssetClass is the same item with its colour set to transparent
 * when it is built.
 */
using System.Windows.Media;
using DalroVio.BaseImplementations;

namespace DalroVio.Controls.Charting.PieChart.Data
{
	public class AssetClass : PropertyChangedBase
	{
		#region Variables
		private Color m_color;
		private bool m_hideSavedValue;
		private string m_name;
		private double m_savedValue;
		private double m_value;
		private string m_valueFormat;
		private bool m_filterActive;
		#endregion
		#region Constructors
		public AssetClass()
		{
			// Starts as the composite format "{0}", which string.Format renders as its single
			// argument unchanged.
			m_valueFormat = "{0}";
		}
		#endregion
		#region Interface
		#region Properties

		public string Name
		{
			get
			{
				return m_name;
			}

			set
			{
				if (m_name == value)
					return;

				m_name = value;
				// Listeners match on this literal, so it must stay equal to the property name.
				OnPropertyChanged("Name");
			}
		}


		public string ValueFormat
		{
			get
			{
				return m_valueFormat;
			}

			set
			{
				if (m_valueFormat == value)
					return;

				m_valueFormat = value;
				OnPropertyChanged("ValueFormat");
			}
		}

		public double Value
		{
			get
			{
				return m_value;
			}

			set
			{
				// double.Equals treats NaN as equal to NaN, unlike ==, so assigning NaN twice
				// raises the notification only once.
				if (m_value.Equals(value))
					return;

				m_value = value;
				OnPropertyChanged("Value");
			}
		}

		public bool FilterActive
		{
			get
			{
				return m_filterActive;
			}

			set
			{
				if (m_filterActive == value)
					return;

				m_filterActive = value;
				// PiePlotter's ItemOnPropertyChanged reacts only to this exact name and
				// re-evaluates slice opacities.
				OnPropertyChanged("FilterActive");
			}
		}

		public bool HideSavedValue
		{
			get
			{
				return m_hideSavedValue;
			}

			set
			{
				if (m_hideSavedValue.Equals(value))
					return;

				m_hideSavedValue = value;
				OnPropertyChanged("HideSavedValue");
			}
		}

		public double SavedValue
		{
			get
			{
				return m_savedValue;
			}

			set
			{
				if (m_savedValue.Equals(value))
					return;

				m_savedValue = value;
				OnPropertyChanged("SavedValue");
			}
		}

		public Color Color
		{
			get
			{
				return m_color;
			}

			set
			{
				// The static object.Equals boxes both Color structs and compares their channel
				// values.
				if (Equals(m_color, value))
					return;

				m_color = value;
				OnPropertyChanged("Color");
			}
		}
		#endregion
		#endregion
	}

	public class MissingAssetClass : AssetClass
	{
		public MissingAssetClass()
		{
			// Assigned through the property, so the constructor also raises
			// PropertyChanged("Color").
			Color = Colors.Transparent;
		}
	}
}
