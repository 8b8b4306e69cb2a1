using System;
using System.IO;
using System.Threading;

namespace CloudMonitorGateway
{
    static class Program
    {
        /// <summary>
        /// The first argument, when given, is the settings file; otherwise appsettings.json beside
        /// the program. Without the console the gateway runs until it is stopped.
        /// </summary>
        static int Main(string[] args)
        {
            string settingsPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, Bootstrapper.SETTINGS_FILENAME);
            var settings = Bootstrapper.LoadSettings(settingsPath);

            using var bootstrapper = new Bootstrapper(settingsPath, settings);
            bootstrapper.Start().GetAwaiter().GetResult();

            if (settings.Console.Enabled)
            {
                return new ConsoleProgram(bootstrapper, settings).Run(args);
            }

            using var stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; stopped.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (_, _) => stopped.Set();
            stopped.Wait();
            return 0;
        }
    }
}
