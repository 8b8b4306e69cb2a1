/*
 * Current window tools status bar item with a fixed GUID, exported by its own type, docked left at
 * priority 45.
 */
using System;
using System.ComponentModel.Composition;
using Armonia.UI.ViewModels.StatusBar;

namespace Armonia.Shell.StatusBar.CurrentWindowToolsStatus;

[Export(typeof(ViewModel))]
public class ViewModel : CurrentWindowToolsStatusBarItem
{
	public ViewModel()
		: base(new Guid("6144A410-9B34-41C7-A921-A0F9DFDFD5E0"))
	{
		base.Priority = 45;
		base.DockSide = DalroVio.MVVM.Enums.DockSide.Left;
	}
}
