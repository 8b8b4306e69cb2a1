/*
 * Adds a CRC block to the Flexa wrapper, created and registered under the id "CRCS" during
 * initialization, before the base initialization runs.
 */
using DalroVio.Audio.Common;
using DalroVio.Entities.Components;
using DalroVio.Entities;
using System.Collections.Generic;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Models.Flexa.Mezzo.Blocks;

namespace DalroVio.Audio.Models.Flexa.Mezzo.Blocks
{
	public class MezzoWrapper : FlexaWrapper
	{
		///<summary>
		///<para>Crc block</para>
		///<para>Type: CrcBlock</para>
		///</summary>
		public CrcBlock Crcs { get; private set; }

		public MezzoWrapper(string blockId, IComponentContainer parent) : base(blockId, parent)
		{
		}

		public MezzoWrapper(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : base(blockId, components, parent)
		{
		}

        protected override void InnerInitialize()
        {
			// Crcs stays null until this runs, since neither constructor sets it.
			Crcs =  new CrcBlock("CRCS", this);
			AddBlock(Crcs);

			base.InnerInitialize();
        }
	}
}
