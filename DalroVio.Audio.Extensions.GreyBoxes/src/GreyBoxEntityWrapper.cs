namespace DalroVio.Audio.Extensions.GreyBoxes
{
	#region [ Usings ]

	using System.Collections.Generic;
	using System.Linq;
	using DalroVio.Audio.Models;
	using DalroVio.BaseImplementations;
	using DalroVio.Collections.ObjectModel;
	using DalroVio.Entities;

	#endregion


	/// <summary>
	/// A row of the grey-box tool: the amplifier the grey box is applied to, the amplifiers the row may
	/// switch to (its own and the ones no other row holds) and one leg choice for each output channel of
	/// the amplifier's first module.
	/// </summary>
	public class GreyBoxEntityWrapper : PropertyChangedBase
	{
		#region [ Fields ]

		private IEntity m_Entity;

		#endregion


		#region [ Properties ]

		/// <summary>
		/// The amplifier of the row; choosing another one rebuilds <see cref="ChannelsPresets"/>.
		/// </summary>
		public IEntity Entity
		{
			get { return m_Entity; }
			set
			{
				if (SetPropertyValueWithPropertyEvents(value, ref m_Entity))
				{
					FillChannelsPresets();
				}
			}
		}

		/// <summary>
		/// The amplifiers the row offers: its own and the free ones. The control removes an amplifier taken
		/// by another row and adds back one that is released.
		/// </summary>
		public SimpleObservableCollection<IEntity> OthersAmplifiers { get; }

		/// <summary>
		/// One entry for each output channel of the first module of <see cref="Entity"/>, in channel order.
		/// </summary>
		public SimpleObservableCollection<GreyBoxChannelPreset> ChannelsPresets { get; }

		#endregion


		#region [ Constructors ]

		/// <summary>
		/// A row for the amplifier: it offers only that amplifier.
		/// </summary>
		public GreyBoxEntityWrapper(IEntity entity)
			: this(new[] { entity })
		{
		}

		/// <summary>
		/// A row offering the free amplifiers; the first one is chosen.
		/// </summary>
		public GreyBoxEntityWrapper(IEnumerable<IEntity> freeEntities)
		{
			OthersAmplifiers = new SimpleObservableCollection<IEntity>();
			ChannelsPresets = new SimpleObservableCollection<GreyBoxChannelPreset>();

			foreach (var entity in freeEntities)
			{
				OthersAmplifiers.Add(entity);
			}

			Entity = OthersAmplifiers.FirstOrDefault();
		}

		#endregion


		#region [ Private Methods ]

		private void FillChannelsPresets()
		{
			ChannelsPresets.Clear();

			var amplifier = m_Entity as Amplifier;
			if (amplifier == null || amplifier.Modules == null || amplifier.Modules.Length == 0)
			{
				return;
			}

			foreach (var channel in amplifier.Modules[0].Channels)
			{
				ChannelsPresets.Add(new GreyBoxChannelPreset(channel));
			}
		}

		#endregion
	}
}
