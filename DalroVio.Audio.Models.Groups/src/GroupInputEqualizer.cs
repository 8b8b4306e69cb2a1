/*
 * An input equalizer that lives inside an AdvancedGroup and takes its group-level data from it.
 * Group casts the container's parent, and Initialize checks that parent after base setup. State
 * details come from the group's model and polarity from the group. Gain contribution is turned off
 * at construction, and the loading members report a fixed idle state.
 */
using System;
using DalroVio.Entities;
using DalroVio.Audio.Common.Groups;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Groups
{
	public class GroupInputEqualizer : DalroVio.Audio.Models.InputEqualizer.InputEqualizer, IGroupEqualizer
	{
		public AdvancedGroup Group
		{
			// A parent of any other type throws InvalidCastException here, and Initialize rejects
			// that case earlier.
			get { return (AdvancedGroup)((IComponentContainer)this).Parent; }
		}

		IGroup IGroupEqualizer.Group
		{
			get { return Group; }
		}

		/// <summary>
		/// The group polarity, which the group's wrapper holds.
		/// </summary>
		public IEditableComponent<bool> Polarity
		{
			get { return Group.Polarity; }
		}

		#region Constructors

        public GroupInputEqualizer()
            : base()
		{
			this.IsGainContributeApplied = false;
		}

		#endregion //Constructors

		#region Initialization

		protected override void Initialize()
		{
			base.Initialize();

			// A null parent also fails this test, because `is` is false for null.
			if (!(((IComponentContainer)this).Parent is AdvancedGroup))
				throw new InvalidOperationException("A GroupInputEqualizer can only be contained inside a StandardGroup");
		}

		#endregion //Initialization

		/// <summary>
		/// Passes the query on to the group's model, which must implement IProvideStateDetails or
		/// the cast throws.
		/// </summary>
		public override T GetStateDetails<T>(StateDescriptor descriptor)
		{
            return ((IProvideStateDetails)Group.Model).GetStateDetails<T>(descriptor);
		}

        /// <summary>
        /// Always reports nothing loading: zero loaded and zero to load.
        /// </summary>
        public bool IsLoading
        {
            get { return false; }
        }

        public int LoadedCounter
        {
            get { return 0; }
        }
        public int ToLoad
        {
            get { return 0; }
        }
	}
}
