using DalroVio.Macroing;
using DalroVio.Audio.Common.Commands;

using Caliburn.Micro;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
	/// <summary>
	/// Function macro action that erases a preset
	/// </summary>
	public class ErasePresetMacroAction :  InvokeCommandMacroAction
	{
		/// <summary>
		/// Name and Description are exposed read-only and nothing in this class assigns them.
		/// </summary>
		private readonly string m_Description;
		private readonly string m_Name;

		public override string Name
		{
			get
			{
				return m_Name;
			}
		}

		public override string Description
		{
			get
			{
				return m_Description;
			}
		}
	}
}
