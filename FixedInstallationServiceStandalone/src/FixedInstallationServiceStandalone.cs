/*
 * Runs ViewsHost.exe as a hidden child process under a Windows service and restarts it whenever it
 * exits on its own. The constructor and RunServer load app.config.json through ReadSettings,
 * RunServer launches the child and StopServer kills it, and both share the static currentProcess
 * and running fields with the Exited handler. RunServer does nothing while running is true, so a
 * restart must pass through StopServer first to clear that flag.
 */
using Common.Logger;
using Common.Models;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;

namespace FixedInstallationServiceStandalone
{
    public class FixedInstallationServiceStandalone : ServiceBase
    {
        private const string EXECUTABLE_NAME = "ViewsHost.exe";
        private const string APP_SETTINGS_FILE = "app.config.json";

        /// <summary>
        /// Static, so one child process is shared by every instance of the service class; null
        /// whenever no child is being tracked.
        /// </summary>
        private static Process currentProcess;

        private System.ComponentModel.IContainer components;

        public AppSettings AppSettings { get; private set; }

        public event EventHandler OnServiceStopped;

        /// <summary>
        /// Read by RunServer as its guard and cleared by StopServer; it stays false when Start
        /// throws, so a later RunServer call tries again.
        /// </summary>
        public static bool running = false;

        /// <summary>
        /// Restart path for a child that exited by itself: the handler is removed and the reference
        /// cleared first, so StopServer skips Kill and only resets running, which lets RunServer
        /// relaunch.
        /// </summary>
        private void currentProcess_Exited(object sender, EventArgs e)
        {
            currentProcess.Exited -= new EventHandler(currentProcess_Exited);
            currentProcess = null;

            StopServer();
            RunServer();
        }

        protected override void OnStart(string[] args)
        {
            RunServer();
            base.OnStart(args);
        }

        protected override void OnStop()
        {
            StopServer();
            OnServiceStopped?.Invoke(this, null);
            base.OnStop();
        }

        public bool IsServiceRunning()
        {
            return running;
        }

        public FixedInstallationServiceStandalone()
        {
            LoadSettings();
        }

        public void LoadSettings()
        {
            AppSettings = ReadSettings();
        }

        /// <summary>
        /// Reads the settings file and applies DebugLogEnabled to the logger; usable without a
        /// service instance (ServiceBase exists only on Windows).
        /// </summary>
        public static AppSettings ReadSettings()
        {
            string filePath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, APP_SETTINGS_FILE);
            string readText = File.ReadAllText(filePath);
            AppSettings settings = JsonConvert.DeserializeObject<AppSettings>(readText);

            Logger.Enabled = settings.DebugLogEnabled;
            Logger.TraceInfo("Configuration loaded from path " + filePath);
            return settings;
        }

        public void RunServer()
        {
            if (running)
                return;

            Logger.TraceInfo("RunServer");

            // Settings are reread on every launch, so edits to the file take effect at the next
            // restart.
            LoadSettings();
            // Any child still tracked is killed before a new one replaces it.
            if (currentProcess != null)
                StopServer();

            // Redirecting the streams needs UseShellExecute set to false, and EnableRaisingEvents
            // is what makes Exited fire.
            currentProcess = new Process
            {
                EnableRaisingEvents = true,
                StartInfo =
                {
                    FileName = EXECUTABLE_NAME,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };

            // Subscribed before Start, so an exit right after launch still reaches the restart
            // handler.
            currentProcess.Exited += new EventHandler(currentProcess_Exited);
            try
            {
                currentProcess.Start();
                // Drain the redirected output streams so the server never blocks on a full pipe.
                currentProcess.BeginOutputReadLine();
                currentProcess.BeginErrorReadLine();
                running = false;
            }
            catch (Exception ex)
            {
                Logger.TraceWarning("RunServer" + ex?.ToString());
                return;
            }

            running = true;
        }

        public void StopServer()
        {
            Logger.TraceInfo("Stop Server called");
            if (currentProcess != null)
            {
                try
                {
                    // Removing the handler before Kill keeps this deliberate stop from being
                    // treated as a crash and restarted.
                    currentProcess.Exited -= new EventHandler(currentProcess_Exited);
                    currentProcess.Kill();
                }
                catch (Exception ex)
                {
                    Logger.TraceWarning("StopServer" + ex?.ToString());
                }
                finally
                {
                    // Cleared even when Kill throws, for example because the child already exited,
                    // so the next RunServer starts fresh.
                    currentProcess = null;
                }
            }

            running = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }

        #endregion Component Designer generated code
    }
}
