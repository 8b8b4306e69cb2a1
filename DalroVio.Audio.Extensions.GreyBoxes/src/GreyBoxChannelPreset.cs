namespace DalroVio.Audio.Extensions.GreyBoxes
{
	#region [ Usings ]

	using DalroVio.Audio.Models;
	using DalroVio.BaseImplementations;

	#endregion


	/// <summary>
	/// One output channel of a grey-box row's amplifier and the grey-box leg chosen for it. The control
	/// hands the chosen legs, in channel order, to <see cref="PELLARAHelper.FillAmplifierWithGreyBox"/>.
	/// </summary>
	public class GreyBoxChannelPreset : PropertyChangedBase
	{
		#region [ Fields ]

		private object m_Leg;

		#endregion


		#region [ Properties ]

		/// <summary>
		/// The amplifier channel the leg is applied to.
		/// </summary>
		public Channel Channel { get; }

		/// <summary>
		/// The chosen <see cref="Leg"/> of the loaded grey box (bound to the leg selector, so typed as the selector's item).
		/// </summary>
		public object Leg
		{
			get { return m_Leg; }
			set { SetPropertyValueWithPropertyEvents(value, ref m_Leg); }
		}

		#endregion


		#region [ Constructors ]

		public GreyBoxChannelPreset(Channel channel)
		{
			Channel = channel;
		}

		#endregion
	}
}
