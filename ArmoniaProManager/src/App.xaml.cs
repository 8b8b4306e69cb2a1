using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Windows;

namespace ArmoniaProManager
{
    /// <summary>
    /// The program's application: one instance runs for each user. The first instance owns a named mutex and
    /// listens on a named pipe; an instance started after it hands its command line over the pipe and is then
    /// shut down by the bootstrapper (<see cref="IsFirstInstance"/>), the first one raising
    /// <see cref="StartupNextInstance"/>.
    /// </summary>
    public partial class App : Application
    {
        private const char ARGS_SEPARATOR = '\0';
        private const int CONNECT_TIMEOUT_MS = 3000;

        private readonly string m_InstanceName;
        private readonly Mutex m_InstanceMutex;
        private Thread m_ListenerThread;
        private volatile bool m_Exiting;

        public event EventHandler<StartupNextInstanceEventArgs> StartupNextInstance;

        public App()
        {
            var assembly = System.Reflection.Assembly.GetEntryAssembly() ?? typeof(App).Assembly;
            m_InstanceName = string.Format("{0}.{1}.Instance", assembly.GetName().Name, Environment.UserName);

            bool createdNew;
            m_InstanceMutex = new Mutex(true, m_InstanceName, out createdNew);
            IsFirstInstance = createdNew;
        }

        /// <summary>
        /// True when no other instance of the program was running for this user when this one started.
        /// </summary>
        public bool IsFirstInstance { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            if (IsFirstInstance)
                StartListening();
            else
                SendToFirstInstance(e.Args);

            base.OnStartup(e);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            m_Exiting = true;
            base.OnExit(e);

            if (IsFirstInstance)
            {
                m_InstanceMutex.ReleaseMutex();
                // Wakes the listener waiting for a connection, so its thread ends
                SendToFirstInstance(new string[0]);
            }
            m_InstanceMutex.Dispose();
        }

        #region Instances

        private void StartListening()
        {
            m_ListenerThread = new Thread(Listen) { IsBackground = true, Name = "Next instance listener" };
            m_ListenerThread.Start();
        }

        private void Listen()
        {
            while (!m_Exiting)
            {
                try
                {
                    using (var server = new NamedPipeServerStream(m_InstanceName, PipeDirection.In, 1))
                    {
                        server.WaitForConnection();
                        if (m_Exiting)
                            return;

                        string text;
                        using (var reader = new StreamReader(server))
                            text = reader.ReadToEnd();

                        var args = text.Length == 0 ? new string[0] : text.Split(ARGS_SEPARATOR);
                        Dispatcher.BeginInvoke(new Action(() => OnStartupNextInstance(new StartupNextInstanceEventArgs(args))));
                    }
                }
                catch (IOException)
                {
                    // A next instance that went away while connecting: wait for the following one
                }
            }
        }

        private void SendToFirstInstance(string[] args)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", m_InstanceName, PipeDirection.Out))
                {
                    client.Connect(CONNECT_TIMEOUT_MS);
                    using (var writer = new StreamWriter(client))
                        writer.Write(string.Join(ARGS_SEPARATOR.ToString(), args ?? new string[0]));
                }
            }
            catch (TimeoutException)
            {
                // The first instance is closing: nothing to hand over
            }
            catch (IOException)
            {
            }
        }

        private void OnStartupNextInstance(StartupNextInstanceEventArgs e)
        {
            var handler = StartupNextInstance;
            if (handler != null)
                handler(this, e);
        }

        #endregion
    }
}
