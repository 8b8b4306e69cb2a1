/*
 * Options status bar item docked right at priority 5. Both Shell and ShowOptionsMenu fetch the
 * shell from the Caliburn.Micro IoC container at each call. ShowOptionsMenu then opens the
 * Communication options group.
 */
using System;
using System.ComponentModel.Composition;
using Armonia.Common;
using Armonia.UI.ViewModels.StatusBar;

namespace Armonia.Shell.StatusBar.OptionsStatus;

[Export(typeof(ViewModel))]
public class ViewModel : OptionsStatusBarItem
{
	public UI.Shell.IShell Shell => Caliburn.Micro.IoC.Get<UI.Shell.IShell>();

	public ViewModel()
		: base(new Guid("5A79B7F8-384C-4240-9867-D93D2151CF73"))
	{
		base.Priority = 5;
		base.DockSide = DalroVio.MVVM.Enums.DockSide.Right;
	}

	public void ShowOptionsMenu()
	{
		Caliburn.Micro.IoC.Get<UI.Shell.IShell>().ShowOptionsItemGroup(UIGuids.Options.Groups.Communication);
	}
}
