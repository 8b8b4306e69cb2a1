/*
 * Describes the basic group model through fixed identity strings, one entity created as a
 * BasicGroup, and state details for channel mute and output attenuation. The static constructor
 * fills a single static register once. Every instance and subclass therefore reads the same
 * details objects unless it overrides the lookup methods.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using DalroVio.Windows.Grouping;

namespace DalroVio.Audio.Models.Groups
{
	public class BasicGroupModel : IComponentAwareEntityModel, IEntityModel, IProvideStateDetails, IGroupModel
	{
		public const string UNIQUE_ID = "BASIC_GROUP";

		/// <summary>
		/// Keyed by descriptor instance and filled only in the static constructor.
		/// </summary>
		private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

		public virtual string Manufacturer => "Groups";

		public virtual string Category => string.Empty;

		public virtual string Name => "Basic group";

		public string ShortName => Name;

		/// <summary>
		/// Follows UniqueId, so a subclass that overrides UniqueId also changes the compatibility
		/// id.
		/// </summary>
		public string CompatibilityId => UniqueId;

		public virtual GroupModelType GroupType => GroupModelType.BasicGroup;

		public virtual string UniqueId => "BASIC_GROUP";

		public virtual string Description => "A basic group used to control output attenuation and mute parameters";

		public virtual bool AreEntitiesDetailed => false;

		public virtual bool AreEntitiesDetailedFromWidget => true;

		public int EntitiesNumber => 1;

		public virtual int SortingIndex => 0;

		static BasicGroupModel()
		{
			m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
			m_StateDetailsRegister.Add(ChannelMuteStateDescriptor.Instance, new BooleanStateDetails(ChannelMuteStateDescriptor.Instance));
			m_StateDetailsRegister.Add(OutputAttenuationStateDescriptor.Instance, new NumericalChangeableStateDetails(OutputAttenuationStateDescriptor.Instance, 0.0, -30.0, 0.0, 1.0, 5.0, UnitMeasure.Decibel));
		}

		public virtual IEntity CreateEntity(Guid? guid)
		{
			return new BasicGroup(this, guid);
		}

		public bool IsCompatibleWith(string analogueModelId)
		{
			return false;
		}

		public virtual T GetStateDetails<T>(StateDescriptor descriptor) where T : IStateDetails
		{
			// Throws KeyNotFoundException for an unregistered descriptor and InvalidCastException
			// when the stored details are not a T.
			return (T)m_StateDetailsRegister[descriptor];
		}

		public virtual bool TryGetStateDetails<T>(StateDescriptor descriptor, out T details) where T : IStateDetails
		{
			// A missing descriptor or a type mismatch returns false with details set to default
			// instead of throwing. For example, asking for BooleanStateDetails with the
			// attenuation descriptor returns false.
			if (m_StateDetailsRegister.TryGetValue(descriptor, out var value) && value is T)
			{
				details = (T)value;
				return true;
			}
			details = default(T);
			return false;
		}

		public virtual IDeviceFamily DeviceFamily
		{
			get
			{
				// A new family object is returned on every read.
				return new GroupModelFamily();
			}
		}
	}
}
