/*
 * Hosts an OWIN web app on a dedicated thread. Start claims the lock-guarded Running flag, keeps
 * the host alive while that flag stays true, then disposes the host. StopWebServer clears the
 * flag, and StartWebServer joins the previous worker before launching a new one.
 */
using System;
using Caliburn.Micro;
using Microsoft.Owin.Hosting;
using DalroVio.BaseImplementations;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.InstallationViews.Server
{
	public class WebWorker : DalroVio.BaseImplementations.PropertyChangedBase
	{
		private readonly string m_baseAddress;
		private readonly string m_port;
		private bool m_running;
		private System.Threading.Thread m_workerThread;

		public string BaseAddress => m_baseAddress;

		public string Port => m_port;

		public bool Running
		{
			get => m_running;
			private set
			{
				m_running = value;
				OnPropertyChanged(nameof(Running));
			}
		}

		public WebWorker(string baseAddress, string port)
		{
			m_baseAddress = baseAddress;
			m_port = port;
			lock (m_isRunnerlocker)
			{
				Running = false;
			}
		}

		readonly object m_isRunnerlocker = new object();
		private void Start()
		{
			IDisposable disp = null;
			try
			{
				lock (m_isRunnerlocker)
				{
					if (Running)
						return;
					Running = true;
				}
				disp = WebApp.Start<Startup>($"{BaseAddress}:{Port}");
				while (Running)
				{
					System.Threading.Thread.Sleep(100);
				}
				disp.Dispose();
			}
			catch (Exception ex)
			{
				// The host is disposed here if it was created, and Running is reset so a later
				// StartWebServer can retry.
				if (disp != null)
					disp.Dispose();
				IoC.Get<ILogService>().WriteWarning(ex.GetLogMessage());
				lock (m_isRunnerlocker)
				{
					Running = false;
				}
			}
		}

		public void StartWebServer()
		{
			if (Running)
				return;
			// Wait for a previous worker to release its host before binding the address again.
			m_workerThread?.Join();
			m_workerThread = new System.Threading.Thread(new System.Threading.ThreadStart(Start));
			m_workerThread.Start();
		}

		public void StopWebServer()
		{
			// This only clears the flag; the worker notices within about 100 ms and disposes the
			// host itself.
			if (Running)
			{
				lock (m_isRunnerlocker)
				{
					Running = false;
				}
			}
		}
	}
}
