/*
 * Ties any object to a parent's activation or deactivation without knowing its type: each helper
 * tests the interface and calls ActivateWith or DeactivateWith only when the child implements it,
 * otherwise doing nothing.
 */
using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;

namespace DalroVio.MVVM.Windows.Extensions
{
	public static class ActivationExtensions
	{
		public static void TryActivateWith(this object child, IActivate parent)
		{
			if (child is IActivate)
				(child as IActivate).ActivateWith(parent);
		}

		public static void TryDeactivateWith(this object child, IDeactivate parent)
		{
			if (child is IDeactivate)
				(child as IDeactivate).DeactivateWith(parent);
		}

		public static void TryConductWith<TParent>(this object child, TParent parent) where TParent : IActivate, IDeactivate
		{
			child.TryActivateWith(parent);
			child.TryDeactivateWith(parent);
		}
	}	
}
