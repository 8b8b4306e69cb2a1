/*
 * An IPAL device that supplies an MdriveWrapper as its wrapper and passes its model and id to the
 * base.
 */
using System;
using DalroVio.Audio.Models.Ipal.IPAL;

namespace DalroVio.Audio.Models.Ipal.MDrive
{
	public class MDRIVE : IPAL.IPAL
	{
		public MDRIVE(BaseMDriveModel model, Guid? id) :base(model, id)
		{
		}

		protected override IpalWrapper getIpalWrapper()
		{
			return new MdriveWrapper(this);
		}
	}
}
