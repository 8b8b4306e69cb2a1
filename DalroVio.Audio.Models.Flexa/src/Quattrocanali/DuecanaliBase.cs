/*
 * Fixes a two-input, two-output, two-GPI layout on top of QuattrocanaliBase and builds Name and
 * ShortName from the inherited m_nameSuffix.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
	public abstract class DuecanaliBase : QuattrocanaliBase
	{
		public override int NumberOfInputChannels => 2;

		public override int NumberOfOutputChannels => 2;

		public override int NumberOfGpi => 2;

		public override string Name => "Duecanali "+m_nameSuffix+" DSP+D";
		public override string Category { get; } = "Duecanali Series";
		public override string Description { get; } = "An Duecanali DSP+D device";
		/// <summary>
		/// With m_nameSuffix "X", Name reads "Duecanali X DSP+D" and ShortName reads "2CH-XD".
		/// </summary>
		public override string ShortName => "2CH-"+m_nameSuffix+"D";

		protected DuecanaliBase(string versionPrefix, string version, string nameSuffix) : base(versionPrefix, version , nameSuffix)
		{
		}
	}
}
