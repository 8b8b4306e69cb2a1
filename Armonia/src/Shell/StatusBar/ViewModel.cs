/*
 * Exports the shell status bar as IStatusBar; its constructor resolves six status bar item view
 * models from the Caliburn.Micro IoC container and adds them, in this order, to one group.
 */
using System;
using System.ComponentModel.Composition;
using Armonia.UI.StatusBar;
using Armonia.UI.ViewModels.StatusBar;

namespace Armonia.Shell.StatusBar
{
	[Export(typeof(IStatusBar))]
	public class ViewModel : Armonia.UI.ViewModels.StatusBar.StatusBar
	{
		[ImportingConstructor]
		public ViewModel()
			: base(new Guid("6FF5FEEF-53AE-4C21-8D9F-32D8FB800E7F"))
		{
			StatusBarItemGroup group = new StatusBarItemGroup();

			// Resolving here needs the IoC container to be set up before this view model is built.
			group.Items.Add(global::Caliburn.Micro.IoC.Get<DesynchAction.ViewModel>());
			group.Items.Add(global::Caliburn.Micro.IoC.Get<MessageStatus.ViewModel>());
			group.Items.Add(global::Caliburn.Micro.IoC.Get<LanguageStatus.ViewModel>());
			group.Items.Add(global::Caliburn.Micro.IoC.Get<LoginStatus.ViewModel>());
			group.Items.Add(global::Caliburn.Micro.IoC.Get<DownloadStatus.ViewModel>());
			group.Items.Add(global::Caliburn.Micro.IoC.Get<AppLockStatus.ViewModel>());

			this.Groups.Add(group);
		}
	}
}
