/*
 * Defines a named, described console action that wraps a callback, plus three shared built-in
 * commands: quit with code 0, clear the screen, and help. Help reads the application's command
 * register and alias chains and prints them in aligned colored columns. It uses ConsoleHelper to
 * wrap the descriptions. Commands run through the internal _Execute, which ConsoleApplication
 * calls after resolving a key.
 */
using System;

using DalroVio.Extensions;

namespace DalroVio
{
    public class ConsoleCommand
    {
        private static readonly ConsoleCommand m_Quit = new("Quit", "Quits the application", (application, parameters) => application.Shutdown(0));
        private static readonly ConsoleCommand m_ClearScreen = new("Clear", "Clears the console area", (application, parameters) => Console.Clear());
        private static readonly ConsoleCommand m_Help = new("Help", "Shows the list of available commands, displaying the command name, a short description and (if available) a list of space-separated aliases", (application, parameters) =>
        {
            // Passing "colors" first prints one sample line per ConsoleColor, plus one line in the
            // current color.
            if (parameters.Any(x => x.Equals("colors")))
            {
                ConsoleHelper.WriteLineAndResetColor(null, $"Null color");
                foreach (var consoleColor in Enum.GetValues<ConsoleColor>())
                {
                    ConsoleHelper.WriteLineAndResetColor(consoleColor, $"{consoleColor} color");
                }
            }

            // The widest name and widest register key fix the columns: with "Clear" (5) and a
            // 4-character key, keys start at column 8 and descriptions at column 15.
            var maxCommandNameLength = 0;
            var maxCommandKeyLength = 0;

            foreach(var command in application.CommandsRegister)
            {
                if(command.Value.Name.Length > maxCommandNameLength)
                    maxCommandNameLength = command.Value.Name.Length;
                
                if(command.Key.Length > maxCommandKeyLength)
                    maxCommandKeyLength = command.Key.Length;
            }

            // Saved so the caller's color is restored after the colored listing.
            var color = Console.ForegroundColor;

            foreach(var command in application.CommandsRegister)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.Write(command.Value.Name);

                Console.CursorLeft = maxCommandNameLength + 3;
                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.Write(command.Key);

                Console.CursorLeft = maxCommandNameLength + 3 + maxCommandKeyLength + 3;
                Console.ForegroundColor = ConsoleColor.Cyan;
                // WriteMultiLine wraps from the current column, keeping continuation lines in the
                // description column.
                ConsoleHelper.WriteMultiLine(command.Value.Description);

                    // The aliases line sits under the description and is printed even when a
                    // command has no aliases.
                    Console.CursorLeft = maxCommandNameLength + 3 + maxCommandKeyLength + 3;
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.Write("Aliases: ");
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    // Aliases are looked up from the register key, not the display name, and
                    // include chained aliases.
                    Console.WriteLine(application.GetCommandAliases(command.Key).ToSequenceString(string.Empty, string.Empty, " "));
            }

            Console.ForegroundColor = color;
        });

        private readonly ProcessCommandCallback m_Callback;
        private readonly string                 m_Description;
        private readonly string                 m_Name;

        public static          ConsoleCommand Quit
        {
            get => m_Quit;
        }

        public static          ConsoleCommand ClearScreen
        {
            get => m_ClearScreen;
        }

        public static          ConsoleCommand Help
        {
            get => m_Help;
        }

        public string Name
        {
            get => m_Name;
        }

        public string Description
        {
            get => m_Description;
        }

        /// <summary>
        /// Name must be non-empty and callback non-null; a null description becomes empty.
        /// </summary>
        public ConsoleCommand(string name, string description, ProcessCommandCallback callback)
        {
            if(string.IsNullOrEmpty(name))
                throw new ArgumentException("The value must be not null or empty", nameof(name));

            if(callback == null)
                throw new ArgumentNullException();

            m_Name = name;
            m_Callback = callback;
            m_Description = description ?? string.Empty;
        }

        internal void _Execute(ConsoleApplication application, string[] parameters)
        {
            m_Callback.Invoke(application, parameters);
        }
    }
}
