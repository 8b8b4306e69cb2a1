/*
 * A status bar item with no content that marks a break between items. It implements its own
 * one-way activation: the first Activate call initializes, any call while inactive marks it
 * active, and nothing in the type ever deactivates it. Parent, priority and dock side raise change
 * notifications when set to a different value.
 */
using System;

namespace Armonia.UI.ViewModels.StatusBar;

public class Separator : Caliburn.Micro.PropertyChangedBase, Armonia.UI.StatusBar.IStatusBarItem, Caliburn.Micro.IChild<Armonia.UI.StatusBar.IStatusBarItemGroup>, Caliburn.Micro.IChild, DalroVio.MVVM.Interfaces.IHaveDescription, DalroVio.MVVM.Interfaces.IUnique, DalroVio.MVVM.Interfaces.IHavePriority, Caliburn.Micro.IActivate, Armonia.UI.StatusBar.ISeparator
{
	private DalroVio.MVVM.Enums.DockSide m_dockSide;

	private Armonia.UI.StatusBar.IStatusBarItemGroup m_parent;

	private System.IComparable m_priority;

	public bool IsActive { get; private set; }

	/// <summary>
	/// Untyped parent access used by the framework. Null detaches, and anything other than an item
	/// group throws InvalidOperationException.
	/// </summary>
	object Caliburn.Micro.IChild.Parent
	{
		get
		{
			return Parent;
		}
		set
		{
			if (value != null && !(value is Armonia.UI.StatusBar.IStatusBarItemGroup))
			{
				throw new System.InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(Armonia.UI.StatusBar.IStatusBarItemGroup)));
			}
			Parent = (Armonia.UI.StatusBar.IStatusBarItemGroup)value;
		}
	}

	public Armonia.UI.StatusBar.IStatusBarItemGroup Parent
	{
		get
		{
			return m_parent;
		}
		set
		{
			if (m_parent != value)
			{
				m_parent = value;
				this.NotifyOfPropertyChange<Armonia.UI.StatusBar.IStatusBarItemGroup>(() => Parent);
			}
		}
	}

	/// <summary>
	/// Always empty, and assigned values are discarded.
	/// </summary>
	string DalroVio.MVVM.Interfaces.IHaveDescription.Description
	{
		get
		{
			return string.Empty;
		}
		set
		{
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
			// This compares references, so a newly boxed value equal to the current one still
			// counts as a change and notifies.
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

	public bool IsInitialized { get; private set; }

	public event System.EventHandler<Caliburn.Micro.ActivationEventArgs> Activated;

	public Separator(System.Guid? guid = null)
	{
		Guid = guid ?? System.Guid.NewGuid();
	}

	/// <summary>
	/// Once the separator is active, further calls do nothing. OnInitialize runs before OnActivate.
	/// Activated reports WasInitialized as true only for the call that ran OnInitialize.
	/// </summary>
	public void Activate()
	{
		if (!IsActive)
		{
			bool closeOnInitialActivation = false;
			if (!IsInitialized)
			{
				IsInitialized = (closeOnInitialActivation = true);
				OnInitialize();
			}
			IsActive = true;
			OnActivate();
			this.Activated?.Invoke(this, new Caliburn.Micro.ActivationEventArgs
			{
				WasInitialized = closeOnInitialActivation
			});
		}
	}

	protected virtual void OnActivate()
	{
	}

	protected virtual void OnInitialize()
	{
	}
}
