using System;

namespace DalroVio.Audio.Models.KDSPSeries
{
	/// <summary>
	/// The part of the KDSP amplifier that its other file calls and leaves out: the constructor that
	/// takes the modules and sets the lock of the KDSP modification counter.
	/// </summary>
	public partial class KDSPAmplifier
	{
		protected KDSPAmplifier(BaseKDSPModel model, Guid? id, params KDSPModule[] modules)
			: base(model, id, modules)
		{
			m_KDSPModificationSyncRoot = new object();
		}
	}
}
