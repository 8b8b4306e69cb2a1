using System.Collections.Generic;
using DalroVio.Audio.Entities.Features;

namespace DalroVio.Audio.Windows
{
	/// <summary>
	/// A feature that brings curves to the item it is attached to; the item's views show them
	/// over its own response.
	/// </summary>
	public abstract class CurvesFeature : Feature
	{
		protected CurvesFeature(FeatureFactory factory)
			: base(factory)
		{
		}

		public abstract IEnumerable<IFilterCurve> Curves { get; }
	}
}
