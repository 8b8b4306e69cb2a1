using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.Flexa.Components
{
	public class FlexaMeter : Meter
	{
		/// <summary>
		/// Uses the default component name "Meter".
		/// </summary>
		public FlexaMeter(IComponentContainer container, IStateDetails<double> stateDetails)
			: this(container, stateDetails, "Meter")
		{
		}

		public FlexaMeter(IComponentContainer container, IStateDetails<double> stateDetails, string name)
			: base(container, stateDetails, name)
		{
		}

		private bool m_isVisible = true;

		/// <summary>
		/// Whether the meter is shown (models can hide a meter that has nothing to show).
		/// </summary>
		public bool IsVisible
		{
			get { return m_isVisible; }
			set
			{
				if (m_isVisible == value)
					return;
				m_isVisible = value;
				OnPropertyChanged(nameof(IsVisible), !value, value);
			}
		}
	}
}
