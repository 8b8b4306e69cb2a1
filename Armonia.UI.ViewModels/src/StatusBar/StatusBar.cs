/*
 * Root of the status bar tree. It owns an observable collection of item groups, exposes them
 * through both Caliburn parent interfaces, and activates every group after itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;

namespace Armonia.UI.ViewModels.StatusBar;

public class StatusBar : LocalizableActivableChild, Armonia.UI.StatusBar.IStatusBar, Caliburn.Micro.IChild, Caliburn.Micro.IParent<Armonia.UI.StatusBar.IStatusBarItemGroup>, Caliburn.Micro.IParent, DalroVio.MVVM.Interfaces.IUnique, Caliburn.Micro.IActivate
{
	public BindableCollection<Armonia.UI.StatusBar.IStatusBarItemGroup> Groups { get; private set; }

	public System.Guid Guid { get; private set; }

	public StatusBar(System.Guid? guid = null)
	{
		Guid = guid ?? System.Guid.NewGuid();
		Groups = new BindableCollection<Armonia.UI.StatusBar.IStatusBarItemGroup>();
		this.SyncParent(Groups);
	}

	/// <summary>
	/// Both GetChildren variants enumerate Groups lazily, so they see the collection as it is when
	/// iterated. Changing Groups during that iteration throws.
	/// </summary>
	System.Collections.IEnumerable Caliburn.Micro.IParent.GetChildren()
	{
		System.Collections.Generic.IEnumerator<Armonia.UI.StatusBar.IStatusBarItemGroup> enumerator = Groups.GetEnumerator();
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

	System.Collections.Generic.IEnumerable<Armonia.UI.StatusBar.IStatusBarItemGroup> Caliburn.Micro.IParent<Armonia.UI.StatusBar.IStatusBarItemGroup>.GetChildren()
	{
		System.Collections.Generic.IEnumerator<Armonia.UI.StatusBar.IStatusBarItemGroup> enumerator = Groups.GetEnumerator();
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

	/// <summary>
	/// Base activation runs first, then each group is activated in collection order.
	/// </summary>
	protected override void OnActivate()
	{
		base.OnActivate();
		foreach (Armonia.UI.StatusBar.IStatusBarItemGroup item in (System.Collections.ObjectModel.Collection<Armonia.UI.StatusBar.IStatusBarItemGroup>)Groups)
		{
			item.Activate();
		}
	}
}
