/*
 * Status bar item for the speaker refresh state, with a fixed GUID, exported by its own type,
 * docked right at priority 11.
 */
using System;
using System.ComponentModel.Composition;
using Armonia.UI.ViewModels.StatusBar;

namespace Armonia.Shell.StatusBar.SpeakerMateStatus;

[Export(typeof(ViewModel))]
public class ViewModel : SpeakerMateRefreshStatusBarItem
{
	public ViewModel()
		: base(new Guid("{FFDD038C-605D-4CB5-BDDD-3123E93B13E0}"))
	{
		base.Priority = 11;
		base.DockSide = DalroVio.MVVM.Enums.DockSide.Right;
	}
}
