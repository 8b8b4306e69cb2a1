/*
 * Hosts the OWIN web app on a thread of its own and exposes a bindable Running flag.
 * StartWebServer spawns that thread, which starts the app at BaseAddress:Port, attaches session
 * handling to access-manager events and then polls Running every 100 ms. StopWebServer clears the
 * flag. The thread then blocks clients, disposes the server, removes all sessions and detaches the
 * events. If any of this throws, Running is reset to false and the thread ends.
 */
using Caliburn.Micro;
using Microsoft.Owin.Hosting;
using DalroVio.Audio.Extensions.OperatorView.Web;
using DalroVio.Audio.Extensions.OperatorView.Web.OAuth;
using System;

namespace DalroVio.Audio.Extensions.OperatorView.Web
{
    public class WebWorker : PropertyChangedBase
    {
        private readonly string m_baseAddress;
        private readonly string m_port;
        /// <summary>
        /// Lock taken around each write to Running.
        /// </summary>
        private object m_isRunnerlocker = new object();
        private bool m_running;
        private System.Threading.Thread m_workerThread;
        private IDisposable m_webServer;

        public string BaseAddress { get { return m_baseAddress; } }
        public string Port { get { return m_port; } }

        public bool Running
        {
            get { return m_running; }
            private set { m_running = value; NotifyOfPropertyChange(() => Running); }
        }

        public WebWorker(string baseAddress, string port)
        {
            m_baseAddress = baseAddress;
            m_port = port;

            lock(m_isRunnerlocker)
            {
                Running = false;
            }
        }

        public void StartWebServer()
        {
            m_workerThread = new System.Threading.Thread(new System.Threading.ThreadStart(Start));
            m_workerThread.Start();
        }

        void Start()
        {
            try
            {
                // The URL is the base address, a colon and the port, so a port of "9000" gives
                // "<base>:9000".
                m_webServer = WebApp.Start<Startup>(BaseAddress + ":" + Port);
                OperatorViewSessionManager.GetIstance().AttachAccessManagerEvents();
                lock(m_isRunnerlocker)
                {
                    Running = true;
                }

                // Only a write of false to Running ends this loop. The shutdown steps below then
                // run on this worker thread, not on the caller of StopWebServer.
                while(Running)
                {
                    System.Threading.Thread.Sleep(100);
                }

                // When Plugin manager stop pluign .it stop the waitign loop statrting here and clise the web server.
                OwWebHubWrapper.BlockApp();
                m_webServer.Dispose();
                OperatorViewSessionManager.GetIstance().RemoveAllUsersSessions();
                OperatorViewSessionManager.GetIstance().DetachAccessManagerEvents();
            }
            catch(Exception)
            {
                // Any exception, during startup or the shutdown steps, is swallowed and only sets
                // Running back to false.
                lock(m_isRunnerlocker)
                {
                    Running = false;
                }
            }
        }

        public void StopWebServer()
        {
            // Returning early when already stopped avoids raising a needless property-change
            // notification.
            if(!Running)
                return;

            lock(m_isRunnerlocker)
            {
                Running = false;
            }
        }
    }
}
