/*
 * Attaches context menus to views bound to view models that implement IHaveContextMenu. After
 * InitializeWithViewModelBinder hooks Bind into the view model binder, each such binding creates a
 * listener on the view's ContextMenuOpening event. When the event fires, the provider builds the
 * menu, shared items from ancestor hosts are appended, and the window manager shows the menu as a
 * popup placed on the view. Menu activation and deactivation are re-raised as service events.
 */
using Armonia.UI;
using Armonia.UI.ContextMenu;
using Armonia.UI.Menu;
using Armonia.UI.ViewModels.Menu;
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;

namespace Armonia.Framework
{
	[Export(typeof(IContextMenuService))]
	public class ContextMenuService : IContextMenuService
	{
		#region Private Classes

		/// <summary>
		/// Connects one view's ContextMenuOpening event to the service. Service and provider are
		/// held weakly so the view's subscription does not keep them alive, while the context is
		/// held strongly.
		/// </summary>
		private class ContextMenuOpeningListener
		{
			#region Private Fields

			private readonly object m_Context;
			private readonly WeakReference<IHaveContextMenu> m_Provider;
			private readonly WeakReference<ContextMenuService> m_Service;
			#endregion

			#region Constructs

			public ContextMenuOpeningListener(ContextMenuService service, IHaveContextMenu provider, object view, object context)
			{
				m_Service = new WeakReference<ContextMenuService>(service);
				m_Provider = new WeakReference<IHaveContextMenu>(provider);
				m_Context = context;

				if (view is FrameworkElement frameworkElement)
				{
					frameworkElement.ContextMenuOpening += OnContextMenuOpening;
				}
				else if (view is FrameworkContentElement contentElement)
				{
					contentElement.ContextMenuOpening += OnContextMenuOpening;
				}
				else
				{
					// Views that are neither FrameworkElement nor FrameworkContentElement get no
					// menu, only this warning.
					LogManager.GetLog(typeof(ContextMenuService))
					   .Warn("The view {0} associated to {1} is not supported by service {2}", view, provider, service);
				}
			}
			#endregion

			#region Private Methods

			private void OnContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
			{
				if (!m_Service.TryGetTarget(out ContextMenuService service) || !m_Provider.TryGetTarget(out IHaveContextMenu provider))
				{
					// The service or the provider is gone: unregister the event handler,
					// otherwise throw an exception so someone sees the error in its code
					if (sender is FrameworkElement frameworkElement)
					{
						frameworkElement.ContextMenuOpening -= OnContextMenuOpening;
						return;
					}
					else if (sender is FrameworkContentElement contentElement)
					{
						contentElement.ContextMenuOpening -= OnContextMenuOpening;
						return;
					}

					throw new InvalidOperationException($"Unable to un-hook context menu opening event for {sender}");
				}

				// Marking the event handled stops WPF from opening the element's own ContextMenu,
				// since the popup replaces it.
				service.ShowContextMenu(provider, sender, m_Context);
				e.Handled = true;
			}
			#endregion
		}

		#endregion

		protected static readonly ILog Log = LogManager.GetLog(typeof(IContextMenuService));
		private readonly DalroVio.MVVM.Windows.Interfaces.IWindowManagerEx m_WindowManager;

		/// <summary>
		/// Runs for every view model binding and ignores view models that are not providers. A view
		/// model that is IContextMenuServiceAware and exposes an IContextMenuService uses that
		/// service, and all others use the one registered in IoC.
		/// </summary>
		public static Action<object, DependencyObject, object> Bind = (viewModel, view, context) =>
		{
			if (!(viewModel is IHaveContextMenu provider))
			{
				return;
			}

			var contextMenuService = viewModel is IContextMenuServiceAware aware ? aware.Service : null;
			var service = contextMenuService is IContextMenuService instance
				? instance
				: IoC.Get<IContextMenuService>();

			service.Bind(provider, view, context);
		};

		public static void InitializeWithViewModelBinder()
		{
			// Each call adds another subscription, so calling it twice attaches two listeners per
			// view.
			ViewModelBinder.Bind += Bind;
		}

		public event EventHandler<ContextMenuEventArgs> ContextMenuCreated;

		public event EventHandler<ContextMenuEventArgs> ContextMenuActivated;

		public event EventHandler<ContextMenuDeactivatedEventArgs> ContextMenuDeactivated;

		[ImportingConstructor]
		public ContextMenuService(DalroVio.MVVM.Windows.Interfaces.IWindowManagerEx windowManager)
		{
			// MEF supplies the window manager, and a null one throws at construction rather than
			// when a menu is shown.
			if (windowManager == null)
			{
				throw new ArgumentNullException(nameof(windowManager));
			}

			m_WindowManager = windowManager;
		}

		void IContextMenuService.Bind(IHaveContextMenu provider, object view, object context)
		{
			OnBind(provider, view, context);
		}

		/// <summary>
		/// Opens a menu on demand. The placement target is the provider's view for this context
		/// when the provider is IViewAware, and otherwise the popup gets no placement settings.
		/// </summary>
		public void ShowContextMenu(IHaveContextMenu provider, object context = null)
		{
			if (provider == null)
			{
				throw new ArgumentNullException(nameof(provider));
			}

			object view = null;
			if (provider is IViewAware viewAware)
			{
				view = viewAware.GetView(context);
			}

			ShowContextMenu(provider, view, context);
		}

		protected virtual void OnBind(IHaveContextMenu provider, object view, object context)
		{
			// The listener is not stored here, because the view's event subscription is what keeps
			// it reachable.
			new ContextMenuOpeningListener(this, provider, view, context);
		}

		private void ShowContextMenu(IHaveContextMenu provider, object parentView, object context = null)
		{
			IContextMenu menu = CreateContextMenu(provider, context);
			m_WindowManager.ShowPopup(menu, context, parentView != null
				? new Dictionary<string, object> {{"PlacementTarget", parentView}}
				: null);
		}

		/// <summary>
		/// A null menu from the provider is returned without wiring events or raising
		/// ContextMenuCreated.
		/// </summary>
		protected virtual IContextMenu CreateContextMenu(IHaveContextMenu provider, object context)
		{
			var menu = provider.CreateContextMenu(context);
			if (menu == null)
			{
				return menu;
			}

			menu.Parent = provider;
			var activatedEventHandler = (EventHandler<ActivationEventArgs>)((s, e) => {
				var ctxMenu = (IContextMenu)s;
				OnContextMenuActivated(new ContextMenuEventArgs(ctxMenu.Parent, ctxMenu, context));
			});
			menu.Activated += activatedEventHandler;
			// Declared before assignment so the lambda can unsubscribe itself. Both handlers are
			// removed only when deactivation reports WasClosed, so a menu that is merely
			// deactivated keeps reporting.
			EventHandler<DeactivationEventArgs> deactivatedEventHandler = null;
			deactivatedEventHandler = (s, e) => {
				var ctxMenu = (IContextMenu)s;
				OnContextMenuDeactivated(new ContextMenuDeactivatedEventArgs(ctxMenu.Parent, ctxMenu, context, e.WasClosed));

				if (e.WasClosed)
				{
					ctxMenu.Activated -= activatedEventHandler;
					ctxMenu.Deactivated -= deactivatedEventHandler;
				}
			};
			menu.Deactivated += deactivatedEventHandler;

			// Ancestors found by FindUp that share items contribute them in the order returned,
			// and each non-empty batch is preceded by a separator when the menu already has items.
			// A host with BreaksContextMenuItemsSharing still adds its own items and then ends the
			// search.
			if (menu.AcceptsSharedItems && provider is IChild childProvider)
			{
				var hostsFilter = DalroVio.MVVM.Windows.Extensions.IChildExtensions.FindUp<IHaveSharedContextMenuItems>(childProvider, null);

				foreach (var sharedContextMenuItems in hostsFilter)
				{
					var sharedItems = sharedContextMenuItems.CreateSharedContextMenuItems(context);
					if (sharedItems != null && sharedItems.Any())
					{
						if (menu.Items.Count > 0)
						{
							menu.Items.Add(new Separator());
						}

						foreach (var item in sharedItems)
						{
							menu.Items.Add(item);
						}
					}

					if (sharedContextMenuItems.BreaksContextMenuItemsSharing)
					{
						break;
					}
				}
			}

			OnContextMenuCreated(new ContextMenuEventArgs(provider, menu, context));

			return menu;
		}

		protected virtual void OnContextMenuActivated(ContextMenuEventArgs args)
		{
			ContextMenuActivated?.Invoke(this, args);
		}

		protected virtual void OnContextMenuDeactivated(ContextMenuDeactivatedEventArgs args)
		{
			ContextMenuDeactivated?.Invoke(this, args);
		}

		protected virtual void OnContextMenuCreated(ContextMenuEventArgs args)
		{
			ContextMenuCreated?.Invoke(this, args);
		}
	}
}
