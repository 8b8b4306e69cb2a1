/*
 * App lock status bar item with a fixed GUID, exported by its own type, docked right at priority
 * 20.
 */
using System;
using System.ComponentModel.Composition;
using Armonia.UI.ViewModels.StatusBar;

namespace Armonia.Shell.StatusBar.AppLockStatus;

[Export(typeof(ViewModel))]
public class ViewModel : AppLockStatusBarItem
{
	public ViewModel()
		: base(new Guid("65E797CC-FBA6-46BC-B7DA-1415BC20F6F9"))
	{
		base.Priority = 20;
		base.DockSide = DalroVio.MVVM.Enums.DockSide.Right;
	}
}
