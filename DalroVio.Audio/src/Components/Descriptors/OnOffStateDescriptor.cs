namespace DalroVio.Audio.Components.Descriptors
{
	/// <summary>
	/// Describes the on/off state of a device. Instance is the shared instance; the software
	/// on/off descriptor derives from it and keeps its name and description.
	/// </summary>
	public class OnOffStateDescriptor : BooleanStateDescriptor
	{
		public static OnOffStateDescriptor Instance
		{
			get { return Instancer._Instance; }
		}

		protected OnOffStateDescriptor() { }

		public override string Name { get { return "On/Off"; } }
		public override string Description { get { return "The on/off state"; } }

		private static class Instancer
		{
			internal static readonly OnOffStateDescriptor _Instance = new OnOffStateDescriptor();
		}
	}
}
