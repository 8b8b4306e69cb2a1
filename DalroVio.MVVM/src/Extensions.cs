/*
 * Makes any object follow a parent's activation and deactivation in Caliburn.Micro, and does
 * nothing for children that lack the matching interface.
 */
using Caliburn.Micro;

namespace DalroVio.MVVM
{
	public static class Extensions
	{
		public static void TryActivateWith(this object child, IActivate parent)
		{
			if (child is IActivate)
				((IActivate)child).ActivateWith(parent);
		}

		public static void TryDeactivateWith(this object child, IDeactivate parent)
		{
			if (child is IDeactivate)
				((IDeactivate)child).DeactivateWith(parent);
		}

		public static void TryConductWith<TParent>(this object child, TParent parent)
			where TParent : IActivate, IDeactivate
		{
			// Each side is checked on its own, so a child with only one interface still follows
			// that side.
			child.TryActivateWith(parent);
			child.TryDeactivateWith(parent);
		}
	}
}
