using Armonia.UI.Menu;
using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;
using System;
using System.Collections.Generic;

namespace Armonia.UI.ViewModels.Menu
{
	/// <summary>
	/// Leaf menu entry with no children, no image and empty text; only priority, guid and parent
	/// carry state.
	/// </summary>
	public class Separator
		: PropertyChangedBase
		, ISeparator
	{
		/// <summary>
		/// One shared empty collection for every separator; adding to it would show children under
		/// all separators.
		/// </summary>
		private static readonly BindableCollection<IMenuItem> m_Empty = new BindableCollection<IMenuItem>();
		private object? m_Parent;
		private IComparable? m_Priority;

		/// <summary>
		///     Gets the Sub Items of this <see cref="IMenuItem" />
		/// </summary>
		BindableCollection<IMenuItem> IMenuItem.Items => m_Empty;

		/// <summary>
		///     Gets or set an <see cref="IComparable" /> that define the ordering of this menu Item
		/// </summary>
		public IComparable? Priority
		{
			get { return m_Priority; }
			set
			{
				if (m_Priority != value)
				{
					m_Priority = value;
					NotifyOfPropertyChange(() => Priority);
				}
			}
		}

		/// <summary>
		/// Always reports no image and ignores assignments.
		/// </summary>
		Uri? IHaveImageResource.ImageUri
		{
			get { return null; }
			set { }
		}

		/// <inheritdoc cref="IUnique.Guid" />
		public Guid Guid { get; private set; }

		public object? Parent
		{
			get { return GetParent(); }
			set { SetParent(value); }
		}

		string IHaveDisplayName.DisplayName
		{
			// Display name and description are always empty and ignore assignments.
			get { return string.Empty; }
			set { }
		}

		string IHaveDescription.Description
		{
			get { return string.Empty; }
			set { }
		}

		/// <summary>
		/// 	Instantiate a new menu <see cref="Separator" />
		/// </summary>
		/// <param name="guid">Optional. The guid of this <see cref="Separator" /></param>
		public Separator(Guid? guid = null)
		{
			Guid = guid ?? Guid.NewGuid();
		}

		#region IParent implementation
		/// <summary>
		/// 	Returns all the child <see cref="IMenuItem" />
		/// </summary>
		/// <returns></returns>
		System.Collections.IEnumerable IParent.GetChildren()
		{
			yield break;
		}

		/// <summary>
		/// 	Returns all the child <see cref="IMenuItem" />
		/// </summary>
		/// <returns></returns>
		IEnumerable<IMenuItem> IParent<IMenuItem>.GetChildren()
		{
			yield break;
		}
		#endregion
		protected object? GetParent()
		{
			return m_Parent;
		}

		/// <summary>
		/// Null detaches; any other value must be a menu or menu item or an exception is thrown
		/// before the parent changes.
		/// </summary>
		protected virtual bool SetParent(object? value)
		{
			if (value != null
				&& !(value is IMenuItem)
				&& !(value is IMenu))
			{
				throw new InvalidOperationException($"The parent of a {GetType()} can only be a {typeof(IMenu)} or {typeof(IMenuItem)}");
			}
			// Returns true only when the parent actually changed, after notifying; returns false
			// for the same reference.
			if (m_Parent != value)
			{
				m_Parent = value;
				NotifyOfPropertyChange(() => Parent);
				return true;
			}
			return false;
		}
	}
}
