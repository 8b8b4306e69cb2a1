using System.Collections.Generic;
using Armonia.UI.ContextMenu;
using Armonia.UI.Menu;
using Armonia.UI.ViewModels.Menu;
using Armonia.UI.ViewModels.ContextMenu;
using Caliburn.Micro;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;


namespace Armonia.ContextMenuSample1
{
	public class ViewModel :
		LocalizableConductor<IScreen>.Collection.AllActive,
		// Inheriting IHaveContextMenu interface is required to allow Armonia UI to
		// consider a cycle widget as widget with customizable context menu (see
		// sample in customization guide).
		IHaveContextMenu,
		// Optionally a cycle widget can also inherit IHaveSharedContextMenuItems
		// interface to allow Armonia UI to merge context menu items given by a
		// cycle widget with a standard context menu of an application.
		IHaveSharedContextMenuItems
	{
		public bool BreaksContextMenuItemsSharing
		{
			get { return false; }
		}

		public IContextMenu CreateContextMenu(object context = null)
		{
			// Every call builds a fresh menu tree, so check states set on these items are lost on
			// the next call.
			var contextMenu = new Armonia.UI.ViewModels.ContextMenu.ContextMenu(acceptsSharedItems: true)
			{
				Items =
				{
					new ActionMenuItem(
						() =>
							IoC.Get<IWindowManagerEx>()
								.ShowMessageBox(this, "Hello, I am a not shared context menu item from the child...", null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, System.Windows.MessageBoxResult.OK, callback: null)) { DisplayName = "Action item [^]" },
					new CheckableMenuItem { DisplayName = "Checkable item [^]" },
					new MenuItem
					{
						DisplayName = "Other items",
						Items =
						{
							new ActionMenuItem(
								() =>
									IoC.Get<IWindowManagerEx>()
										.ShowMessageBox(this, "Hello, I am a not shared context menu item from a sub item...", null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, System.Windows.MessageBoxResult.OK, callback: null)) { DisplayName = "Action item [§]" },
							new CheckableMenuItem { DisplayName = "Checkable item [§]" },
						}
					}
				}
			};

			return contextMenu;
		}

		public IEnumerable<IMenuItem> CreateSharedContextMenuItems(object context = null)
		{
			// This is an iterator, so the items are built only when the host enumerates the
			// sequence, and every enumeration creates new instances; a checked state is not
			// carried from one enumeration to the next.
			yield return
				new ActionMenuItem(
					this.ShowMessageBox) { DisplayName = "Action item [^](*)" };
			yield return new CheckableMenuItem { DisplayName = "Checkable item [^](*)" };
		}

		private void ShowMessageBox()
		{
			IoC.Get<IWindowManagerEx>()
				.ShowMessageBox(this, "Hello, I am a shared context menu item...", null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, System.Windows.MessageBoxResult.OK, callback: null);
		}
	}
}
