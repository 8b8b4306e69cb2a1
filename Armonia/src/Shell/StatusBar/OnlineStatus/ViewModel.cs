/*
 * Online status bar item with a fixed GUID, exported by its own type, docked right at priority 10.
 */
using System;
using System.ComponentModel.Composition;
using Armonia.UI.ViewModels.StatusBar;

namespace Armonia.Shell.StatusBar.OnlineStatus;

[Export(typeof(ViewModel))]
public class ViewModel : OnlineStatusBarItem
{
	public ViewModel()
		: base(new Guid("f9e75ba7-708e-469f-8bc6-d4279504a2d6"))
	{
		base.Priority = 10;
		base.DockSide = DalroVio.MVVM.Enums.DockSide.Right;
	}
}
