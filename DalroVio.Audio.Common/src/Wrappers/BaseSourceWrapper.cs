/*
 * Base for source and source-group wrappers that can be compared and carry an active flag raising
 * a change notice.
 */
using System;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Wrappers
{
	public abstract class BaseSourceWrapper : DisposablePropertyChangedBase, IViewModelable, IComparable, IComparable<BaseSourceWrapper>
	{
		private bool m_isActive;

		public abstract string Description { get; }
		public System.Guid ViewModelGroupId { get; set; }

		public bool IsActive
		{
			get
			{
				return m_isActive;
			}
			set
			{
				if (m_isActive == value)
					return;
				m_isActive = value;
				this.OnPropertyChanged("IsActive");
			}
		}

		public int CompareTo(object obj)
		{
			// Objects that are not a BaseSourceWrapper arrive as null and compare as 1.
			return this.CompareTo(obj as BaseSourceWrapper);
		}

		public int CompareTo(BaseSourceWrapper other)
		{
			var sourceAsCurrent = this as SourceWrapper;
			var sourceAsOther   = other as SourceWrapper;
			// Two sources or two groups use their own comparison; mixed kinds with a non-null
			// other give -1, and a null other gives 1.
			if (sourceAsCurrent != null && sourceAsOther != null)
				return sourceAsCurrent.CompareTo(sourceAsOther);

			var groupAsCurrent = this as SourceGroupWrapper;
			var groupAsOther   = other as SourceGroupWrapper;
			if (groupAsCurrent != null && groupAsOther != null)
				return groupAsCurrent.CompareTo(groupAsOther);

			if (other != null)
				return -1;

			return 1;
		}
	}
}
