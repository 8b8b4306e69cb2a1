/*
 * Holds one app-wide busy flag; each set is marshalled to the UI thread, and only a real change
 * swaps the wait cursor and raises BusyChanged.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using DalroVio.ComponentModel;
using DalroVio.MVVM;

namespace Armonia.Framework
{
	[Export(typeof(IBusyService))]
	public class BusyService : IBusyService
	{

		#region Members

		private bool m_IsBusy;

		#endregion Members

		#region Events

		public event EventHandler<ValueChangedEventArgs<bool>> BusyChanged;

		#endregion Events

		#region Properties

		public bool IsBusy
		{
			get { return m_IsBusy; }
			set
			{
				Execute.OnUIThread(
					() =>
					{
						// Checked on the UI thread, so setting the current value again does
						// nothing.
						if (m_IsBusy != value)
						{
							m_IsBusy = value;
							// A changed boolean's old value is always the new one negated.
							OnBusyChange(!value, value);
						}
					});
			}
		}

		#endregion Properties

		#region Methods Private

		private void OnBusyChange(bool oldValue, bool newValue)
		{
			// Null clears the override.
			Mouse.OverrideCursor = newValue ? Cursors.Wait : null;

			EventHandler<ValueChangedEventArgs<bool>> handler = BusyChanged;
			if (handler != null)
			{
				handler(this, new ValueChangedEventArgs<bool>(oldValue, newValue));
			}
		}

		#endregion Methods
	}
}
