/*
 * Runs an interactive read-and-dispatch loop on a dedicated thread, treating the first word of
 * each input line as a command key. Run raises Startup, starts the main thread and blocks until
 * that thread ends. It then raises Exit and returns the exit code that the Exit handlers leave
 * behind. On each loop pass a task reads one line and dispatches it, while the main thread waits
 * on an AutoResetEvent that the task signals. Aliases can chain to other aliases and GetCommandKey
 * resolves them, so removing a command also removes every alias that leads to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;

namespace DalroVio
{
    public class ConsoleApplication
    {
        /// <summary>
        /// Guards the single-instance check in the constructor; m_current is set once and never
        /// cleared, so a second construction in the same process throws.
        /// </summary>
        private static readonly object    m_instanceSyncRoot = new();
        private static          ConsoleApplication? m_current;
        /// <summary>
        /// Shared empty parameter array; OnExecuteUnknownCommand tests for this exact reference to
        /// decide whether to print parameters.
        /// </summary>
        private static readonly string[] m_empty = Array.Empty<string>();

        /// <summary>
        /// Maps an alias to the key it stands for, which may itself be another alias.
        /// </summary>
        private readonly Dictionary<string, string> m_aliasRegister;
        private readonly Dictionary<string, ConsoleCommand> m_register;
        private          int                    m_exitCode;
        /// <summary>
        /// Volatile because the main loop reads it while the input task and Shutdown write it from
        /// other threads.
        /// </summary>
        private volatile bool                   m_isRunning;
        private          CancellationTokenSource? m_mainThreadCancellationToken;
        /// <summary>
        /// Released by the input task after each command, or by a forced Shutdown, so the main loop
        /// can take its next turn.
        /// </summary>
        private readonly AutoResetEvent m_executeCommandWaiter;
        private          string         m_prompt;
        private readonly object         m_runningSyncRoot = new();

        public static ConsoleApplication Current
        {
            // Throws until a ConsoleApplication has been constructed.
            get { return m_current ?? throw new ApplicationException("Console application not instantiated"); }
        }

        public event EventHandler<ConsoleApplicationStartupEventArgs>? Startup;
        public event EventHandler<ConsoleApplicationExitEventArgs>? Exit;

        public string Prompt
        {
            get => m_prompt;
            // A null prompt is stored as an empty string, so OnRun can always write it.
            set => m_prompt = value ?? string.Empty;
        }

        protected Thread MainThread { get; private set; }

        public ReadOnlyDictionary<string, ConsoleCommand> CommandsRegister
        {
            get => m_register.AsReadOnly();
        }

        public ConsoleApplication()
        {
            lock(m_instanceSyncRoot)
            {
                if(m_current != null)
                    throw new InvalidOperationException("A console application has already been defined in the current app-domain");

                m_prompt                  = "> ";
                m_register                = new Dictionary<string, ConsoleCommand>();
                m_aliasRegister           = new Dictionary<string, string>();
                m_executeCommandWaiter    = new AutoResetEvent(false);

                m_current = this;
            }
        }

        public int Run(params string[]? args)
        {
            // The same lock is taken by Shutdown, so starting and stopping cannot overlap; a
            // second Run while running throws.
            lock(m_runningSyncRoot)
            {
                if(m_isRunning)
                {
                    throw new InvalidOperationException("The application is already running");
                }

                // Startup handlers run on the calling thread before the main thread exists; null
                // args become the shared empty array.
                OnStartup(new ConsoleApplicationStartupEventArgs(args ?? m_empty));

                m_mainThreadCancellationToken = new CancellationTokenSource();
                MainThread                    = new Thread(OnRun) { Name = "Console Application Main Thread" };

                m_isRunning = true;

                MainThread.Start();
            }

            // Joining outside the lock lets Shutdown, which takes the same lock, run while this
            // call waits.
            MainThread.Join();

                // Exit handlers may change ExitCode, and the changed value is what Run returns.
                var exitEventArgs = new ConsoleApplicationExitEventArgs(m_exitCode);
                OnExit(exitEventArgs);
                return exitEventArgs.ExitCode;
        }

        public void Shutdown(int exitCode)
        {
            Shutdown(exitCode, 2000);
        }

        public void Shutdown(int exitCode, int forcedTimeout)
        {
            lock(m_runningSyncRoot)
            {
                // Only the first call while running has an effect; later calls find the flag
                // cleared and do nothing.
                if(m_isRunning)
                {
                    m_exitCode = exitCode;

                    m_isRunning = false;

                    var forced = false;

                    // Waits up to forcedTimeout milliseconds (2000 from the one-argument overload)
                    // for the current command to finish before forcing.
                    if(MainThread?.Join(forcedTimeout) != true)
                    {
                        // Cancel stops an input task that has not started yet; Set wakes the main
                        // loop so it re-reads m_isRunning and leaves.
                        m_mainThreadCancellationToken?.Cancel();
                        m_executeCommandWaiter.Set();

                        forced = true;
                    }

                    OnShutdown(exitCode, forced);
                }
            }
        }

        protected virtual void OnShutdown(int exitCode, bool forced) { }

        protected virtual void OnRun()
        {
            while (m_isRunning)
            {
                Console.Write(m_prompt);

                Task.Factory.StartNew(
                        ()=>
                            {
                                var line = Console.ReadLine();
                                // End of input makes ReadLine return null, which stops the loop
                                // after this pass; ExecuteCommand ignores the null line and only
                                // writes a blank line.
                                if(line == null)
                                    m_isRunning = false;
                                ExecuteCommand(line);
                                m_executeCommandWaiter.Set();
                            },
                        m_mainThreadCancellationToken?.Token ?? CancellationToken.None);

                m_executeCommandWaiter.WaitOne();
            }
        }

        protected virtual void OnStartup(ConsoleApplicationStartupEventArgs args)
        {
            Startup?.Invoke(this, args);
        }

        protected virtual void OnExit(ConsoleApplicationExitEventArgs args)
        {
            Exit?.Invoke(this, args);
        }

        /// <summary>
        /// Splits on single spaces, so consecutive spaces yield empty parameters; for "help colors"
        /// the key becomes "help" and the parameters hold "colors".
        /// </summary>
        protected void ExecuteCommand(string commandKey)
        {
            if(!string.IsNullOrEmpty(commandKey))
            {
                var parameters = commandKey.Split(' ');

                if(parameters.Length > 1)
                {
                    commandKey = parameters[0];
                    parameters = parameters.ToSubArray(1);
                }
                else
                {
                    parameters = m_empty;
                }

                // Aliases resolve to the final key, but an unknown command is reported with the
                // word as typed.
                var resolvedKey = GetCommandKey(commandKey);

                if(m_register.TryGetValue(resolvedKey, out ConsoleCommand? command))
                {
                    command._Execute(this, parameters);
                }
                else
                {
                    OnExecuteUnknownCommand(commandKey, parameters);
                }
            }

            // A blank line follows every input, including empty ones.
            Console.WriteLine();
        }

        protected virtual void OnExecuteUnknownCommand(string commandKey, string[] parameters)
        {
            // Parameters are appended in brackets unless they are the shared empty array, so
            // single-word input prints just the word.
            Console.WriteLine($"Unknown command '{commandKey}'{(m_empty.Equals(parameters) ? string.Empty : parameters.ToSequenceString(" [", "]", " "))}");
        }

        /// <summary>
        /// Breadth-first and lazy: with "q" aliasing "quit" and "x" aliasing "q",
        /// GetCommandAliases("quit") yields "q", then "x" once "q" is searched in turn.
        /// </summary>
        public IEnumerable<string> GetCommandAliases(string commandKey)
        {
            var commands = new List<string> { commandKey };

            for(var i = 0; i < commands.Count; i++)
            {
                foreach(var pair in m_aliasRegister)
                {
                    if(pair.Value.Equals(commands[i]))
                    {
                        yield return pair.Key;
                        
                        commands.Add(pair.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key or alias; an alias collision leaves the command
        /// and any earlier aliases registered.
        /// </summary>
        public void AddConsoleCommand(string commandKey, ConsoleCommand command, params string[] aliases)
        {
            m_register.Add(commandKey, command);

            foreach(var alias in aliases)
            {
                m_aliasRegister.Add(alias, commandKey);
            }
        }

        public bool RemoveConsoleCommand(string commandKey)
        {
            // An alias may be passed; it is resolved first so the real command is removed along
            // with all its aliases.
            commandKey = GetCommandKey(commandKey);

            if(m_register.Remove(commandKey))
            {
                // ToArray completes the lazy walk first, because the walk enumerates
                // m_aliasRegister, which cannot be modified during enumeration.
                foreach(var alias in GetCommandAliases(commandKey).ToArray())
                {
                    m_aliasRegister.Remove(alias);
                }

                return true;
            }

            return false;
        }

        public string GetCommandKey(string commandKey)
        {
            // Follows the chain until a name that is not an alias, so "x" to "q" to "quit" returns
            // "quit"; a plain name returns unchanged.
            while(m_aliasRegister.TryGetValue(commandKey, out var alias))
                commandKey = alias;

            return commandKey;
        }
    }
}
