/*
 * Adds selection targets and grouping references to the base component wrapper. The shorter
 * constructors chain down to visible = true and size = 1. Disposal clears all four references
 * before the base disposal runs.
 */
using System.Collections;
using System.Collections.Generic;

using DalroVio.Windows.Grouping;
using DalroVio.Entities.Grouping;

namespace DalroVio.Audio.Common.Wrappers
{
	public class BaseSelectableComponentWrapper : BaseComponentWrapper
	{
		public object ItemToSelect { get; set; }

		public IEnumerable ItemsToSelect { get; set; }

		public IGroupable Groupable { get; set; }

		public IEnumerable<IGroupable> Groupables { get; set; }

		public BaseSelectableComponentWrapper(int globalIndex, bool isVisible, int size) : base(globalIndex, isVisible, size){}

		public BaseSelectableComponentWrapper(int globalIndex, int size) : this(globalIndex, true, size){}

		public BaseSelectableComponentWrapper(int globalIndex) : this(globalIndex, 1){}

		/// <summary>
		/// Clearing the references releases what this wrapper points at; the base cleanup still
		/// runs afterwards.
		/// </summary>
		protected override void DisposeManagedResources()
		{
			ItemToSelect = null;
			ItemsToSelect = null;
			Groupable = null;
			Groupables = null;

			base.DisposeManagedResources();
		}
	}
}
