/*
 * Base for status bar items. It adds a unique id, priority and dock side to the activable child
 * base and restricts its parent to an item group.
 */
using System;

namespace Armonia.UI.ViewModels.StatusBar;

public class StatusBarItem : DalroVio.MVVM.Windows.LocalizableActivableChild, Armonia.UI.StatusBar.IStatusBarItem, Caliburn.Micro.IChild<Armonia.UI.StatusBar.IStatusBarItemGroup>, Caliburn.Micro.IChild, DalroVio.MVVM.Interfaces.IHaveDescription, DalroVio.MVVM.Interfaces.IUnique, DalroVio.MVVM.Interfaces.IHavePriority, Caliburn.Micro.IActivate
{
	private DalroVio.MVVM.Enums.DockSide m_dockSide;

	private System.IComparable m_priority;

	public Armonia.UI.StatusBar.IStatusBarItemGroup Parent
	{
		get
		{
			return (Armonia.UI.StatusBar.IStatusBarItemGroup)GetParent();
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
			// This compares references, so equal values boxed separately still notify.
			if (m_priority != value)
			{
				m_priority = value;
				this.NotifyOfPropertyChange<System.IComparable>(() => Priority);
			}
		}
	}

	public DalroVio.MVVM.Enums.DockSide DockSide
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
				this.NotifyOfPropertyChange<DalroVio.MVVM.Enums.DockSide>(() => DockSide);
			}
		}
	}

	public System.Guid Guid { get; private set; }

	public StatusBarItem(System.Guid? guid = null)
	{
		Guid = guid ?? System.Guid.NewGuid();
	}

	/// <summary>
	/// Null passes through to clear the parent. Any type other than an item group throws
	/// InvalidOperationException before the base stores it.
	/// </summary>
	protected override bool SetParent(object value)
	{
		if (value != null && !(value is Armonia.UI.StatusBar.IStatusBarItemGroup))
		{
			throw new System.InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(Armonia.UI.StatusBar.IStatusBarItemGroup)));
		}
		return base.SetParent(value);
	}
}
