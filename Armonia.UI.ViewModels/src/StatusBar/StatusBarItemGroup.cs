/*
 * Middle level of the status bar tree: a group has a status bar as parent and a collection of
 * items as children. It carries its own priority and dock side, and enumerates its items for both
 * Caliburn parent interfaces. On activation it activates itself and then each item. A non-null
 * parent that is not a status bar is rejected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using DalroVio.MVVM.Enums;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;

namespace Armonia.UI.ViewModels.StatusBar;

public class StatusBarItemGroup : LocalizableActivableChild, Armonia.UI.StatusBar.IStatusBarItemGroup, Caliburn.Micro.IChild<Armonia.UI.StatusBar.IStatusBar>, Caliburn.Micro.IChild, Caliburn.Micro.IParent<Armonia.UI.StatusBar.IStatusBarItem>, Caliburn.Micro.IParent, Caliburn.Micro.IHaveDisplayName, DalroVio.MVVM.Interfaces.IUnique, DalroVio.MVVM.Interfaces.IHavePriority, Caliburn.Micro.IActivate
{
	/// <summary>
	/// Created once in the constructor. Items returns this same instance, so callers add and remove
	/// items through it.
	/// </summary>
	private readonly BindableCollection<Armonia.UI.StatusBar.IStatusBarItem> m_items;

	private DockSide m_dockSide;

	private System.IComparable m_priority;

	public Armonia.UI.StatusBar.IStatusBar Parent
	{
		get
		{
			return (Armonia.UI.StatusBar.IStatusBar)GetParent();
		}
		set
		{
			SetParent(value);
		}
	}

	public System.IComparable Priority
	{
		get
		{
			return m_priority;
		}
		set
		{
			if (m_priority != value)
			{
				m_priority = value;
				this.NotifyOfPropertyChange<System.IComparable>(() => Priority);
			}
		}
	}

	public BindableCollection<Armonia.UI.StatusBar.IStatusBarItem> Items => m_items;

	public DockSide DockSide
	{
		get
		{
			return m_dockSide;
		}
		set
		{
			if (m_dockSide != value)
			{
				m_dockSide = value;
				this.NotifyOfPropertyChange<DockSide>(() => DockSide);
			}
		}
	}

	public System.Guid Guid { get; private set; }

	public StatusBarItemGroup(System.Guid? guid = null)
	{
		Guid = guid ?? System.Guid.NewGuid();
		m_items = new BindableCollection<Armonia.UI.StatusBar.IStatusBarItem>();
		this.SyncParent(m_items);
	}

	/// <summary>
	/// Lazy enumeration that sees the items as they are when iterated.
	/// </summary>
	System.Collections.IEnumerable Caliburn.Micro.IParent.GetChildren()
	{
		System.Collections.Generic.IEnumerator<Armonia.UI.StatusBar.IStatusBarItem> enumerator = m_items.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				yield return enumerator.Current;
			}
		}
		finally
		{
			((System.IDisposable)enumerator)?.Dispose();
		}
	}

	System.Collections.Generic.IEnumerable<Armonia.UI.StatusBar.IStatusBarItem> Caliburn.Micro.IParent<Armonia.UI.StatusBar.IStatusBarItem>.GetChildren()
	{
		System.Collections.Generic.IEnumerator<Armonia.UI.StatusBar.IStatusBarItem> enumerator = m_items.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				yield return enumerator.Current;
			}
		}
		finally
		{
			((System.IDisposable)enumerator)?.Dispose();
		}
	}

	protected override void OnActivate()
	{
		base.OnActivate();
		// Items are activated after the group itself, in collection order.
		foreach (Armonia.UI.StatusBar.IStatusBarItem item in (System.Collections.ObjectModel.Collection<Armonia.UI.StatusBar.IStatusBarItem>)Items)
		{
			item.Activate();
		}
	}

	/// <summary>
	/// Null clears the parent, and any value that is not a status bar throws
	/// InvalidOperationException.
	/// </summary>
	protected override bool SetParent(object value)
	{
		if (value != null && !(value is Armonia.UI.StatusBar.IStatusBar))
		{
			throw new System.InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(Armonia.UI.StatusBar.IStatusBar)));
		}
		return base.SetParent(value);
	}
}
