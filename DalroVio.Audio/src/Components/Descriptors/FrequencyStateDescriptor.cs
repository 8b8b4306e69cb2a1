namespace DalroVio.Audio.Components.Descriptors
{
	/// <summary>
	/// Describes a frequency state. Default is the shared instance; filter frequencies derive from
	/// it with their own name and description.
	/// </summary>
	public class FrequencyStateDescriptor : NumericalStateDescriptor
	{
		public static FrequencyStateDescriptor Default
		{
			get { return Instancer._Instance; }
		}

		protected FrequencyStateDescriptor() { }

		public override string Name { get { return "Frequency"; } }
		public override string Description { get { return "The frequency"; } }

		private static class Instancer
		{
			internal static readonly FrequencyStateDescriptor _Instance = new FrequencyStateDescriptor();
		}
	}
}
