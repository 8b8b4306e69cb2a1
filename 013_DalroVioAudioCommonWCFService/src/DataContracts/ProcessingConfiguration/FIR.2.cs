using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
	[DataContract]
	public class FIR
	{
		[DataMember]
		public bool				Enabled				{ get; set; }

		[DataMember]
		public double[]			Taps				{ get; set; } // Number of taps depends on selected sample rate.
		

		/// <summary>
		/// Prints only the type and the enabled flag; the taps are left out.
		/// </summary>
		public override string ToString()
		{
			string s = string.Format("{0} => {1} ", GetType(), Enabled);
			return s;
		}
	}
}
