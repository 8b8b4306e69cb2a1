/*
 * Provides the gateway's interactive console. The constructor registers named commands and their
 * aliases with the ConsoleApplication base. Each handler checks its argument count, lowercases
 * action words where it switches on them, and passes the work to the Bootstrapper. Log commands
 * are handled here instead: they change the filters of the live writers held by
 * LogManager.WriterManager and copy the same level into the shared AppSettings, which the config
 * command prints. Handlers report bad input with a console message and return; the one exception
 * path, an unknown log level, is caught inside manageLogs.
 */
using System;
using System.Linq;
using CloudMonitorGateway.Model;
using Newtonsoft.Json;
using DalroVio;
using DalroVio.Diagnostics.Logging;
using DalroVio.Diagnostics.Logging.Writers;
using static DalroVio.Diagnostics.Logging.Logger;

namespace CloudMonitorGateway
{
    class ConsoleProgram : ConsoleApplication
    {
        /// <summary>
        /// Shared settings object: the log-level commands write into it and the config command
        /// serializes it, so both see the same values.
        /// </summary>
        readonly AppSettings m_appSettings;
        /// <summary>
        /// Receives the device, entity and configuration actions; this class only parses their
        /// arguments.
        /// </summary>
        readonly Bootstrapper m_bootstrapper;

        public ConsoleProgram(Bootstrapper bootstrapper, AppSettings appSettings)
        {
            m_bootstrapper = bootstrapper;
            m_appSettings = appSettings;

            // Registers the commands during construction, so they exist as soon as the object
            // does.
            initializeCommands();
        }

        protected override void OnExit(ConsoleApplicationExitEventArgs args)
        {
            base.OnExit(args);
        }

        /// <summary>
        /// Expects exactly one argument, the device identifier, which is passed on unchanged and
        /// not lowercased.
        /// </summary>
        void blink(ConsoleApplication application, string[] parameters)
        {
            if (parameters.Length != 1)
            {
                Console.WriteLine("Invalid number of parameters");
                return;
            }
            
            m_bootstrapper.Blink(parameters[0]);
        }

        /// <summary>
        /// Expects exactly two arguments in order, the device id and then the firmware download
        /// url, both passed on unchanged.
        /// </summary>
        void firmwareUpdate(ConsoleApplication application, string[] parameters)
        {
            if (parameters.Length != 2)
            {
                Console.WriteLine("Invalid number of parameters");
                return;
            }
            
            m_bootstrapper.UpdateFirmware(parameters[0], parameters[1]);
        }

        /// <summary>
        /// Each entry is the command name, a ConsoleCommand holding a title, help text and handler,
        /// and its aliases. Commands with no short form get an empty alias array. help, clear and
        /// quit reuse the library's built-in commands.
        /// </summary>
        void initializeCommands()
        {
            AddConsoleCommand("help", ConsoleCommand.Help, new[] { "h", "?" });
            AddConsoleCommand("clear", ConsoleCommand.ClearScreen, new[] { "clr", "clrscr" });
            AddConsoleCommand("quit", ConsoleCommand.Quit, new[] { "q" });

            AddConsoleCommand("blink", new ConsoleCommand("Blink", "Blinks the specified device"
                , blink), new[] { "b" });

            AddConsoleCommand("config", new ConsoleCommand("Manage config", $"Manages the configuration, requires an action:\nspecify 'save' to save the configuration\nspecify 'reset' to reset the config to default"
                , manageConfig), Array.Empty<string>());

            AddConsoleCommand("log", new ConsoleCommand("Manage logs", $"Manages the logs configuration, the command require two parameters, the first represent the target an can be:\n'global' to modify the global setting for logs\n'console' to modify the logs shown in console\n'file' to modify the logs written in the log file\nthe second parameter represent the desired log level and can be the following:\n'all' to show all logs (including network traces)\n'traces' to show traces, informations, warnings and errors\n'informations' to show informations, warnings and errors\n'warnings' to show warnings and errors\n'errors' to show only the errors\n'none' to show none\nthe first parameter can also be 'deep-trace' and the second value should be 'enable' or 'disable'"
                , manageLogs), Array.Empty<string>());

            AddConsoleCommand("entities", new ConsoleCommand("Manages the entities", $"Manages the entities based on the specified action:\nspecify 'list' to list all discovered entities\nspecify 'clear' to remove all discovered entities\nspecify 'discovery' to force a discovery"
                , manageEntities), Array.Empty<string>());

            AddConsoleCommand("firmware-update", new ConsoleCommand("Firmware Update", $"Updates the firmware of the specified device with the specified firmware:\nFirst parameter is device id\nSecond parameter is firmware download url"
                , firmwareUpdate), new[] { "fw-update", "fu" });

            AddConsoleCommand("unlink", new ConsoleCommand("Unlink", "Unlinks the specified device"
                , unlink), Array.Empty<string>());
        }

        /// <summary>
        /// With no arguments, prints the current settings as indented JSON, with any tab characters
        /// replaced by four spaces. With one argument, 'save' or 'reset' is delegated to the
        /// Bootstrapper and anything else prints an error. For example, 'config Save' is lowercased
        /// to 'save' and saves.
        /// </summary>
        void manageConfig(ConsoleApplication application, string[] parameters)
        {
            if (parameters.Length == 0)
            {
                string strConfig = JsonConvert.SerializeObject(m_appSettings, Formatting.Indented).Replace("\t", "    ");
                ConsoleHelper.WriteMultiLineAndResetColor(ConsoleColor.DarkCyan, strConfig);
                return;
            }

            if (parameters.Length != 1)
            {
                Console.WriteLine("Invalid number of parameters");
                return;
            }

            string param = parameters[0].ToLower();
            switch (param)
            {
                case "save":
                    m_bootstrapper.SaveConfig();
                    break;
                case "reset":
                    m_bootstrapper.ResetConfigToDefault();
                    break;
                default:
                    Console.WriteLine($"Invalid parameter '{param}'");
                    break;
            }
        }

        /// <summary>
        /// Takes exactly one action word, matched case-insensitively after ToLower: 'list', 'clear'
        /// or 'discovery', each forwarded to the Bootstrapper.
        /// </summary>
        void manageEntities(ConsoleApplication application, string[] parameters)
        {
            if (parameters.Length != 1)
            {
                Console.WriteLine("Invalid number of parameters");
                return;
            }

            string param = parameters[0].ToLower();
            switch (param)
            {
                case "list":
                    m_bootstrapper.ListRemoteEntities();
                    break;
                case "clear":
                    m_bootstrapper.ClearRemoteEntities();
                    break;
                case "discovery":
                    m_bootstrapper.ForceDiscovery();
                    break;
                default:
                    Console.WriteLine($"Invalid parameter '{param}'");
                    break;
            }
        }

        void manageLogs(ConsoleApplication application, string[] parameters)
        {
            // Checked first so that both the listing path and the setting paths below can
            // dereference WriterManager.
            if (LogManager.WriterManager is null)
            {
                ConsoleHelper.WriteLineAndResetColor(ConsoleColor.Red, "Log manager not configured");
                return;
            }

            // With no arguments it only reports: the global filter first, then one line per
            // registered writer, named by its runtime type.
            if (parameters.Length == 0)
            {
                ConsoleHelper.WriteLineAndResetColor(ConsoleColor.Green,
                    $"Global log filter: {LogManager.WriterManager.GlobalFilter}");

                foreach (ILogWriter writer in LogManager.WriterManager.Writers)
                {
                    ConsoleHelper.WriteLineAndResetColor(ConsoleColor.Green,
                        $"{writer.GetType().Name} log filter: {writer.Filter}");
                }

                return;
            }

            if (parameters.Length != 2)
            {
                Console.WriteLine("Invalid number of parameters");
                return;
            }

            string param = parameters[0].ToLower();
            string param2 = parameters[1].ToLower();

            // Maps a level word to a filter mask, and 'infos' is an alias of 'informations'. The
            // masks nest, each lower level keeping a subset of the bits of the one above: 0x03
            // within 0x0F within 0x3F within 0xFF within 0xFFFF. Its parameter hides the outer
            // param, and it is always called with param2. An unknown word throws
            // ArgumentException.
            LogMessageFilter GetLogLevel(string param)
            {
                return param switch
                {
                    "all" => (LogMessageFilter)0xFFFF,
                    "traces" => (LogMessageFilter)0xFF,
                    "informations" => (LogMessageFilter)0x3F,
                    "infos" => (LogMessageFilter)0x3F,
                    "warnings" => (LogMessageFilter)0x0F,
                    "errors" => (LogMessageFilter)0x03,
                    "none" => 0,
                    _ => throw new ArgumentException($"Invalid parameter value {param}")
                };
            }

            // The catch turns the ArgumentException from GetLogLevel into a printed message. For
            // example, 'log console loud' prints 'Invalid parameter value loud' and changes
            // nothing.
            try
            {
                switch (param)
                {
                    case "global":
                        {
                            LogMessageFilter filter = GetLogLevel(param2);
                            UpdateLogLevel(filter);
                            break;
                        }
                    case "console":
                        {
                            LogMessageFilter filter = GetLogLevel(param2);
                            UpdateConsoleLogLevel(filter);
                            break;
                        }
                    case "file":
                        {
                            LogMessageFilter filter = GetLogLevel(param2);
                            UpdateFileLogLevel(filter);
                            break;
                        }
                    // Here the second word is 'enable' or 'disable' rather than a level, so it
                    // bypasses GetLogLevel and sets the deep network trace flag directly.
                    case "deep-trace":
                        {
                            switch (param2)
                            {
                                case "enable":
                                    {
                                        LogManager.DeepNetworkTrace = true;
                                        break;
                                    }
                                case "disable":
                                    {
                                        LogManager.DeepNetworkTrace = false;
                                        break;
                                    }

                                default:
                                    Console.WriteLine($"Invalid parameter '{param2}'");
                                    break;
                            }

                            break;
                        }

                    default:
                        Console.WriteLine($"Invalid parameter '{param}'");
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Expects exactly one argument, the device identifier, which is forwarded unchanged.
        /// </summary>
        private void unlink(ConsoleApplication application, string[] parameters)
        {
            if (parameters.Length != 1)
            {
                Console.WriteLine("Invalid number of parameters");
                return;
            }

            m_bootstrapper.Unlink(parameters[0]);
        }

        /// <summary>
        /// Applies the level to every registered ConsoleLogWriter, then records it in the console
        /// section of the settings; if no such writer exists, only the setting changes. The null
        /// check repeats the one in manageLogs because this protected method can be called on its
        /// own.
        /// </summary>
        protected void UpdateConsoleLogLevel(LogMessageFilter level)
        {
            if (LogManager.WriterManager is null)
            {
                Console.WriteLine("Log manager not configured");
                return;
            }

            foreach (ConsoleLogWriter writer in LogManager.WriterManager.Writers.OfType<ConsoleLogWriter>())
            {
                writer.Filter = level;
            }

            m_appSettings.LogManager.Console.LogLevel = level;
            Console.WriteLine($"Console log level set to '{level}'");
        }

        /// <summary>
        /// Follows the same pattern as the console variant, for writers implementing
        /// IFileLogWriter, and records the level in the file section of the settings.
        /// </summary>
        protected void UpdateFileLogLevel(LogMessageFilter level)
        {
            if (LogManager.WriterManager is null)
            {
                Console.WriteLine("Log manager not configured");
                return;
            }

            foreach (IFileLogWriter writer in LogManager.WriterManager.Writers.OfType<IFileLogWriter>())
            {
                writer.Filter = level;
            }

            m_appSettings.LogManager.File.LogLevel = level;
            Console.WriteLine($"File log level set to '{level}'");
        }

        /// <summary>
        /// Sets the manager-wide GlobalFilter rather than any single writer's filter, and records
        /// it in the top-level LogLevel setting.
        /// </summary>
        protected void UpdateLogLevel(LogMessageFilter level)
        {
            if (LogManager.WriterManager is null)
            {
                Console.WriteLine("Log manager not configured");
                return;
            }

            LogManager.WriterManager.GlobalFilter = level;

            m_appSettings.LogManager.LogLevel = level;
            Console.WriteLine($"Global log level set to '{level}'");
        }
    }
}
