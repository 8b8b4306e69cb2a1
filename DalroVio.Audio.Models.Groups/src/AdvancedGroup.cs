/*
 * Defines a group that adds one equalizer, a delay and a polarity setting on top of the basic
 * group, all read from the AdvancedGroupWrapper built in GetWrapper. The constructor wraps that
 * equalizer in a one-item list, so the group always reports one main input equalizer and one way.
 * Each membership change recomputes whether polarity can be managed, and CanGroup refuses members
 * that would break an editable polarity. While a status is being set, the distinct root systems of
 * the members are flagged before the base hook runs and unflagged before the base end hook.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Models.Groups.Blocks;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using DalroVio.Extensions;
using IProvideEqualizers = DalroVio.Audio.Common.Interfaces.IProvideEqualizers;

namespace DalroVio.Audio.Models.Groups
{
	public class AdvancedGroup : BasicGroup, IAdvancedGroup, IProvideEqualizers
	{
		private readonly List<EqualizerComponentWrapper> m_mainInputEqualizer;
		/// <summary>
		/// Set to true in the constructor, then recomputed on every membership change.
		/// </summary>
		private bool m_canManagePolarity;

		public IGroupEqualizer Equalizer { get { return Wrapper.Equalizer; } }

        public bool CanManagePolarity
        {
            get { return m_canManagePolarity; }
            set
            {
                // Returning early on an equal value keeps PropertyChanged from firing when nothing
                // changed.
                if(value == m_canManagePolarity)
                    return;
                m_canManagePolarity = value;

                OnPropertyChanged(nameof(CanManagePolarity));
            }
        }

        IEnumerable<IProvidePolarity> ICanManagePolarity.PolarityProviders
        {
            // The group itself is the only polarity provider it reports.
            get { yield return this; }
        }

        public IEditableComponent<double> ProvideDelay
		{
			get { return Wrapper.Delay; }
		}

		IEnumerable<IEqualizer> IProvideEqualizers.Equalizers
		{
			get { yield return Equalizer; }
		}

		public IReadOnlyList<EqualizerComponentWrapper> MainInputEqualizers
		{
			get { return m_mainInputEqualizer; }
		}

		public int MainInputEqualizersCount
		{
			get { return m_mainInputEqualizer.Count; }
		}

		public IEditableComponent<bool> Polarity
		{
			get { return Wrapper.Polarity; }
		}

		public int WayCount
		{
			get
			{ return 1; }
		}

		/// <summary>
		/// Gets the object representing group of components monitored
		/// </summary>
		protected new AdvancedGroupWrapper Wrapper { get { return (AdvancedGroupWrapper)base.Wrapper; } }

		public AdvancedGroup(IEntityModel model, Guid? id)
			: base(model, id)
		{
            m_canManagePolarity = true;

			var equalizerList = new List<EqualizerComponentWrapper>();
			// The equalizer keeps its own global index, and its selectable items are just this
			// group as a one-element sequence.
			equalizerList.Add(new EqualizerComponentWrapper(Wrapper.Equalizer, Wrapper.Equalizer.GlobalIndex) { ItemsToSelect = this.ToEnumerable() });
			m_mainInputEqualizer = equalizerList;
		}

		protected override void Members_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs? e)
		{
			base.Members_CollectionChanged(sender, e);

            // All returns true on an empty member list, so an empty group can manage polarity.
            CanManagePolarity = Members.All(x => x is ISupportGroupPolarity);
		}

		protected override BaseGroupWrapper GetWrapper()
		{
			return new AdvancedGroupWrapper("group", this);
		}

		protected override void OnSetStatusBegan()
		{
			// Distinct makes a root shared by several members get flagged once, and the flags are
			// set before the base begin hook runs.
			foreach (var system in Members.OfType<IComponentContainer>().Select(x => x.RootElement()).Distinct().OfType<IHandleIsSettingStatus>())
				system.SetIsSettingStatus(true);
			base.OnSetStatusBegan();
		}

		protected override void OnSetStatusEnded()
		{
			// Flags are cleared before the base end hook, mirroring the begin order.
			foreach (var system in Members.OfType<IComponentContainer>().Select(x => x.RootElement()).Distinct().OfType<IHandleIsSettingStatus>())
				system.SetIsSettingStatus(false);
			base.OnSetStatusEnded();
		}

		public override bool CanGroup(IGroupable? groupable, out CanGroupErrors errorType)
		{
			if (!base.CanGroup(groupable, out errorType))
				return false;

			// Example: a member without ISupportGroupPolarity is refused with a Polarity error
			// while Polarity is editable, and accepted if it is not.
			if (!(groupable is ISupportGroupPolarity) && Polarity.EditableState)
			{
				errorType = CanGroupErrors.Polarity;
				return false;
			}

			errorType = CanGroupErrors.None;
			return true;
		}
	}
}
