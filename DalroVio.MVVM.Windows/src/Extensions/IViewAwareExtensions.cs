/*
 * Runs an action with a view model's view immediately if one is attached for the context.
 * Otherwise it runs the action once, on the first ViewAttached event whose context matches by
 * reference, and the handler unsubscribes itself before running it.
 */
using Caliburn.Micro;
using System;

namespace DalroVio.MVVM.Windows.Extensions
{
	public static class IViewAwareExtensions
	{
		public static void ExecuteOnViewAttached<TView>(this IViewAware viewAware, Action<TView> action, object context = null)
			where TView : class
		{
			var view = viewAware.GetView(context);
			if (view == null)
			{
				EventHandler<ViewAttachedEventArgs> handler = null;
				handler = delegate (object s, ViewAttachedEventArgs e)
				{
					if (e.Context == context)
					{
						if (s != null)
							(s as IViewAware).ViewAttached -= handler;
						action((TView)e.View);
					}
				};
				viewAware.ViewAttached += handler;
				return;
			}
			action((TView)view);
		}
	}
}
