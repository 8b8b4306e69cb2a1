/*
 * Holds a boolean polarity component and its overall-polarity provider on the selectable base
 * wrapper; unlike the mute wrapper, it keeps no stored snapshot of the state.
 */
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Common
{
	public class PolarityComponentWrapper : Wrappers.BaseSelectableComponentWrapper
	{
		public IProvideOverallPolarity OverallPolarityProvider { get; private set; }

		public IEditableComponent<bool> Polarity { get; private set; }

		public PolarityComponentWrapper(IEditableComponent<bool> polarity, IProvideOverallPolarity overallPolarityProvider, int globalIndex, bool isVisible, int size) : base(globalIndex, isVisible, size)
		{
			Polarity = polarity;
			OverallPolarityProvider = overallPolarityProvider;
		}

		/// <summary>
		/// Defaults to visible with size 1, and passes the user channel number as the global index.
		/// </summary>
		public PolarityComponentWrapper(IEditableComponent<bool> polarity, IProvideOverallPolarity overallPolarityProvider, int userChannelNum) : this(polarity, overallPolarityProvider, userChannelNum, true, 1) { }
	}
}
