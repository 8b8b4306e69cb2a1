/*
 * Shows in-window message boxes one at a time. ShowMessageBox queues a box, subscribes to its
 * Closed event and blocks the calling thread until that box closes. dequeue promotes the head of
 * the queue only when no box is active. Each close clears the active box and schedules dequeue
 * again so the next box can appear.
 */
using DalroVio.BaseImplementations;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using System;
using System.Threading.Tasks;

namespace DalroVio.MVVM.Windows.InWindowMessageBox
{
	public class InWindowMessageBoxManager : DisposablePropertyChangedBase
	{
		private IInWindowMessageBox m_activeMessageBox;
		private readonly ThreadSafeQueue<IInWindowMessageBox> m_queued;

		public IInWindowMessageBox ActiveMessageBox
		{
			get { return m_activeMessageBox; }
			private set
			{
				if (m_activeMessageBox == value)
					return;

				m_activeMessageBox = value;
				OnPropertyChanged(nameof(ActiveMessageBox));
			}
		}

		public InWindowMessageBoxManager()
		{
			m_queued = new ThreadSafeQueue<IInWindowMessageBox>();
		}

		private void dequeue()
		{
			using (var sentry = m_queued.Lock.CreateUpgradeableReadToken())
			{
				sentry.Acquire();

				if (ActiveMessageBox != null)
					return;

				if (m_queued.Count == 0)
					return;

				ActiveMessageBox = m_queued.Dequeue();
			}
		}

		protected override void DisposeManagedResources()
		{
			while (m_queued.Count > 0)
				m_queued.Dequeue().ForceClose();

			ActiveMessageBox?.ForceClose();

			base.DisposeManagedResources();
		}

		public void ShowMessageBox(IInWindowMessageBox messageBoxVm)
		{
			var evt = new System.Threading.ManualResetEvent(false);
			EventHandler handler = null;
			handler = (sender, e) =>
			{
				using (var sentry = m_queued.Lock.CreateWriteToken())
				{
					sentry.Acquire();
					// Only the box that is currently active clears the slot; a queued box that
					// closes early leaves the active one in place.
					if (ReferenceEquals(ActiveMessageBox, sender))
						ActiveMessageBox = null;
				}
				(sender as IInWindowMessageBox).Closed -= handler;
				evt.Set();

				Task.Factory.StartNewRecursive(dequeue);
			};

			messageBoxVm.Closed += handler;

			m_queued.Enqueue(messageBoxVm);
			Task.Factory.StartNewRecursive(dequeue);


			evt.WaitOne();
		}

		public T ShowMessageBox<T>(IInWindowMessageBox<T> messageBoxVm)
		{
			ShowMessageBox(messageBoxVm);

			// Result is read after ShowMessageBox returns, which is after the box has closed.
			return messageBoxVm.Result;
		}

		public void ShowMessageBoxAsync(IInWindowMessageBox messageBoxVm)
		{
			// The async forms run the blocking call on a pool task, so a callback receives its
			// result on that task's thread, not the UI thread.
			Task.Factory.StartNew(() => ShowMessageBox(messageBoxVm));
		}

		public void ShowMessageBoxAsync<T>(IInWindowMessageBox<T> messageBoxVm, Action<T> callback)
		{
			Task.Factory.StartNew(() => callback.Invoke(ShowMessageBox(messageBoxVm)));
		}
	}
}
