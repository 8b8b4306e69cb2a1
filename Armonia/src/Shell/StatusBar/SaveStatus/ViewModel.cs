/*
 * Save status bar item with a fixed GUID, exported by its own type, docked right at priority 40.
 */
using System;
using System.ComponentModel.Composition;
using Armonia.UI.ViewModels.StatusBar;

namespace Armonia.Shell.StatusBar.SaveStatus;

[Export(typeof(ViewModel))]
public class ViewModel : SaveStatusBarItem
{
	public ViewModel()
		: base(new Guid("D841EEE3-27CD-4536-8D4F-7D5303046179"))
	{
		this.Priority = 40;
		base.DockSide = DalroVio.MVVM.Enums.DockSide.Right;
	}
}
