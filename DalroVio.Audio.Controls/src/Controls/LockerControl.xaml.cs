/*
 * User control whose button toggles the ILocker in its DataContext: a Locked locker is unlocked,
 * and any other state locks it.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Controls
{
	public partial class LockerControl : UserControl
	{
		#region Constructors

		public LockerControl()
		{
			InitializeComponent();
		}

		#endregion

		#region Callbacks

		private void btnLockUnlock_Click(object sender, RoutedEventArgs e)
		{
			ILocker locker = DataContext as ILocker;
			if (locker.LockerState == LockerStateEnum.Locked)
				locker.Unlock();
			else
				locker.Lock();
		}

		#endregion
	}
}
