/*
 * Supervises an external server executable for the host: starting the service launches it,
 * stopping the service stops it, and an exit it did not request relaunches it. RunServer and
 * StopServer share m_currentProcess and m_running, and the manager's enable requests call them as
 * well. Before each launch, a serial file with a random identifier is created next to the assembly
 * if it is absent. StopAsync raises OnServiceStopped after stopping the process so that its owner
 * can stop too.
 */
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using System.Diagnostics;
using System.Reflection;

namespace SollaZa
{
    internal class SollaZa : BackgroundService
    {
        private const string EXECUTABLE_NAME = "GarsalinArmoniaPlusServer.exe";
        private const string SERIAL_FILE_NAME = "serial";
        private Process? m_currentProcess;
        private bool m_running = false;

        public event EventHandler? OnServiceStopped;

        /// <summary>
        /// Runs only for exits that StopServer did not cause, because StopServer detaches this
        /// handler first. The call to StopServer here finds no process and only clears m_running.
        /// Without it, RunServer would return early and no relaunch would happen.
        /// </summary>
        private void currentProcess_Exited(object? sender, EventArgs e)
        {
            LogManager.WriteTrace("currentProcess_Exited called");
            m_currentProcess!.Exited -= currentProcess_Exited;
            m_currentProcess = null;
            StopServer();
            RunServer();
        }

        /// <summary>
        /// Returns at once: the process lifetime is driven by StartAsync, StopAsync and the Exited
        /// handler, not by a loop.
        /// </summary>
        protected override Task ExecuteAsync(CancellationToken stoppingToken)
        {
            return Task.CompletedTask;
        }

        public void EnsureSerialFile()
        {
            try
            {
                var workingFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty;
                var serialFilePath = Path.Combine(workingFolder, SERIAL_FILE_NAME);
                // An existing serial file is left unchanged. Any failure is only logged, so
                // RunServer goes on with the launch.
                if (File.Exists(serialFilePath))
                {
                    LogManager.WriteTrace("serial already exists");
                    return;
                }

                // Format N gives 32 hex digits with no hyphens.
                var serial = Guid.NewGuid().ToString("N");
                File.WriteAllText(serialFilePath, serial);
                LogManager.WriteInformation("new serial (" + serial + ") generated");

            }
            catch (Exception e)
            {
                LogManager.WriteError(e.GetLogMessage("Exception while ensuring serial file"));
            }
        }

        public bool IsServiceRunning()
        {
            return m_running;
        }

        public void RunServer()
        {
            LogManager.WriteTrace("RunServer");

            // A second start while running does nothing. m_running turns true only after the
            // process and both stream reads have started, so a failed launch keeps the reported
            // status Disabled.
            if (m_running)
                return;

            EnsureSerialFile();

            // Any process object still held is stopped before a new one replaces it.
            if (m_currentProcess != null)
            {
                LogManager.WriteTrace("Calling StopServer");
                StopServer();
            }

            // EnableRaisingEvents must be true for Exited to fire. All three standard streams are
            // redirected, and the process starts with no shell and no window.
            m_currentProcess = new Process
            {
                EnableRaisingEvents = true,
                StartInfo = {
                    FileName = EXECUTABLE_NAME,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };

            m_currentProcess.Exited += currentProcess_Exited;
            try
            {
                m_currentProcess.Start();
                // Drain the redirected output streams so the server never blocks on a full pipe.
                m_currentProcess.BeginOutputReadLine();
                m_currentProcess.BeginErrorReadLine();
                m_running = true;
            }
            catch (Exception e)
            {
                LogManager.WriteError(e.GetLogMessage("Exception while starting server process"));
            }
        }

        public override Task StartAsync(CancellationToken cancellationToken)
        {
            RunServer();
            return base.StartAsync(cancellationToken);
        }

        public override Task StopAsync(CancellationToken cancellationToken)
        {
            StopServer();
            // Raised after the process has been stopped; the manager responds by stopping itself.
            OnServiceStopped?.Invoke(this, EventArgs.Empty);
            return base.StopAsync(cancellationToken);
        }

        public void StopServer()
        {
            LogManager.WriteTrace("Stop Server called");
            if (m_currentProcess != null)
            {
                try
                {
                    // The handler is detached before closing so this requested stop is not treated
                    // as an exit and relaunched.
                    m_currentProcess.Exited -= currentProcess_Exited;
                    m_currentProcess.CloseOrThenKill(2000);
                }
                catch (Exception e)
                {
                    LogManager.WriteTrace(e.GetLogMessage("Exception while killing server process"));
                }
                finally
                {
                    // The reference is cleared even when closing throws, and m_running is reset in
                    // either case.
                    m_currentProcess = null;
                }
            }

            m_running = false;
        }
    }
}
