/*
 * An immutable command carrying an InputRouting and a UseDSP flag. It does not override CommandId,
 * so the routing is not part of the id.
 */
using System;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
	public class SetInputRouting : Command
	{
		private readonly InputRouting m_InputRouting;
		private readonly Boolean m_UseDSP;

		public InputRouting InputRouting { get { return m_InputRouting; } }
		public Boolean UseDSP { get { return m_UseDSP; } }

		public SetInputRouting(InputRouting routing, Boolean useDSP)
		{
			m_InputRouting = routing;
			m_UseDSP = useDSP;
		}
	}
}
