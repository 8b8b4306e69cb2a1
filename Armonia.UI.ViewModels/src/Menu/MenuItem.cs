using Armonia.UI.Menu;
using Armonia.UI.Shell;
using Caliburn.Micro;
using DalroVio.ComponentModel;
using DalroVio.Extensions;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using System;
using System.Collections.Generic;

namespace Armonia.UI.ViewModels.Menu
{
	/// <summary>
	/// Menu node that owns a bindable list of child items; its parent may only be a menu or another
	/// menu item.
	/// </summary>
	public class MenuItem
		: LocalizableChild
		, IMenuItem
		, IHaveImageResource
	{
		private Uri? m_ImageResource;
		private IComparable? m_Priority;

		/// <summary>
		///     Gets the Sub Items of this <see cref="IMenuItem" />
		/// </summary>
		public BindableCollection<IMenuItem> Items { get; private set; }

		/// <summary>
		///     Gets or set an <see cref="IComparable" /> that define the ordering of this menu Item
		/// </summary>
		public IComparable? Priority
		{
			get => m_Priority;
			set
			{
				// Raises change notification only when the reference differs, so re-assigning the
				// same instance stays silent.
				if (m_Priority != value)
				{
					m_Priority = value;
					NotifyOfPropertyChange(() => Priority);
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="Uri" /> of the image associated to this menu
		/// </summary>
		public Uri? ImageUri
		{
			get => m_ImageResource;
			set
			{
				if (m_ImageResource != value)
				{
					m_ImageResource = value;
					NotifyOfPropertyChange(() => ImageUri);
				}
			}
		}

		public Guid Guid { get; private set; }

		/// <summary>
		/// Instantiate a new menu <see cref="MenuItem"/>
		/// </summary>
		/// <param name="guid">Optional. The guid of this <see cref="MenuItem"/></param>
		public MenuItem(Guid? guid = null)
		{
			// A null guid yields a fresh random one, so two items built without an argument never
			// share a Guid.
			Guid = guid ?? Guid.NewGuid();
			Items = new BindableCollection<IMenuItem>();

			// Keeps each child's parent pointed at this item as the collection changes.
			this.SyncParent(Items);
		}

		#region IParent implementation
		/// <summary>
		/// Returns all the child <see cref="IMenuItem" />
		/// </summary>
		/// <returns></returns>
		System.Collections.IEnumerable IParent.GetChildren()
		{
			foreach (IMenuItem child in this.Items)
			{
				yield return child;
			}
		}

		/// <summary>
		/// Returns all the child <see cref="IMenuItem" />
		/// </summary>
		/// <returns></returns>
		IEnumerable<IMenuItem> IParent<IMenuItem>.GetChildren()
		{
			foreach (IMenuItem child in this.Items)
			{
				yield return child;
			}
		}
		#endregion

		/// <summary>
		/// Rejects any non-null parent that is neither a menu nor a menu item; null is allowed so
		/// an item can be detached.
		/// </summary>
		protected override bool SetParent(object? value)
		{
			if (value != null
				&& !(value is IMenuItem)
				&& !(value is IMenu))
			{
				// The check runs before the base call, so an invalid parent leaves the current
				// parent unchanged.
				throw new InvalidOperationException($"The parent of a {GetType()} can only be a {typeof(IMenu)} or {typeof(IMenuItem)}");
			}
			return base.SetParent(value);
		}
	}
}
