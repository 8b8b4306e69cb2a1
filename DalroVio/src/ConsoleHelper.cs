/*
 * Writes console text in optional foreground colors and wraps long text into a column that starts
 * at a given offset. Every method takes the same static lock, so a color change and its write are
 * not interleaved with another thread's output. Nested calls between overloads re-enter that lock
 * on the same thread. Methods ending in AndResetColor restore the previous foreground color, while
 * the others leave the new color set.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace DalroVio
{
    public static class ConsoleHelper
    {
        static readonly object m_SyncRoot = new();

        public static void WriteMultiLine(string text)
        {
            // Uses the current cursor column as the offset, so wrapped lines line up under where
            // the text began.
            WriteMultiLine(Console.CursorLeft, text);
        }

        public static void WriteMultiLine(int offset, string text)
        {
            lock (m_SyncRoot)
            {
                // Width left between the offset and the window's right edge; when none is left the
                // text is written unwrapped.
                var maxWidth = Console.WindowWidth - offset;
                if (maxWidth <= 0)
                {
                    Console.WriteLine(text);
                    return;
                }

                // Splits on CR and LF and drops empty entries, so blank lines in the text are not
                // printed.
                var lines = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var line in lines)
                {
                    var j = 0;

                    // Example, width 10 and "alpha beta gamma": the last space in the first 10
                    // characters is at 5, so "alpha" prints and j moves to 6; the remaining "beta
                    // gamma" fits and prints after the loop.
                    while (line.Length - j > maxWidth)
                    {
                        Console.CursorLeft = offset;

                        // Searches backward from the last character of the current window, over
                        // maxWidth characters.
                        var separatorIndex = line.LastIndexOf(' ', j + maxWidth - 1, maxWidth);
                        if (separatorIndex < 0)
                        {
                            // No space in the window, so the line is cut hard at maxWidth.
                            Console.WriteLine(line.Substring(j, maxWidth));
                            j += maxWidth;
                        }
                        else
                        {
                            Console.WriteLine(line.Substring(j, separatorIndex - j));
                            // Skips the space itself so the next line does not start with it.
                            j = separatorIndex + 1;
                        }
                    }

                    // Each output line is moved back to the offset, because WriteLine returns the
                    // cursor to column 0.
                    Console.CursorLeft = offset;

                    Console.WriteLine(line.Substring(j, Math.Min(line.Length - j, maxWidth)));
                }
            }
        }

        public static void WriteMultiLine(ConsoleColor foregroundColor, string text)
        {
            WriteMultiLine(foregroundColor, Console.CursorLeft, text);
        }

        public static void WriteMultiLine(ConsoleColor foregroundColor, int offset, string text)
        {
            lock (m_SyncRoot)
            {
                // The color stays set afterwards; the reset overloads restore it.
                Console.ForegroundColor = foregroundColor;

                WriteMultiLine(offset, text);
            }
        }

        public static void WriteMultiLineAndResetColor(ConsoleColor foregroundColor, string text)
        {
            WriteMultiLineAndResetColor(foregroundColor, Console.CursorLeft, text);
        }

        public static void WriteMultiLineAndResetColor(ConsoleColor foregroundColor, int offset, string text)
        {
            lock (m_SyncRoot)
            {
                var color = Console.ForegroundColor;
                WriteMultiLine(foregroundColor, offset, text);
                Console.ForegroundColor = color;
            }
        }

        public static void WriteLine(ConsoleColor? foregroundColor, string text)
        {
            lock (m_SyncRoot)
            {
                // A null color writes in whatever color is current.
                if (foregroundColor.HasValue)
                {
                    Console.ForegroundColor = foregroundColor.Value;
                }

                Console.WriteLine(text);
            }
        }

        public static void WriteLineAndResetColor(ConsoleColor? foregroundColor, string text)
        {
            lock (m_SyncRoot)
            {
                if (foregroundColor.HasValue)
                {
                    ConsoleColor originalForegroundColor = Console.ForegroundColor;

                    Console.ForegroundColor = foregroundColor.Value;
                    Console.WriteLine(text);

                    Console.ForegroundColor = originalForegroundColor;
                }
                else
                {
                    Console.WriteLine(text);
                }
            }
        }

        public static void Write(ConsoleColor? foregroundColor, string text)
        {
            lock (m_SyncRoot)
            {
                if (foregroundColor.HasValue)
                {
                    Console.ForegroundColor = foregroundColor.Value;
                }

                Console.Write(text);
            }
        }

        public static void WriteAndResetColor(ConsoleColor? foregroundColor,
                                              string        text)
        {
            lock (m_SyncRoot)
            {
                if (foregroundColor.HasValue)
                {
                    ConsoleColor originalForegroundColor = Console.ForegroundColor;

                    Console.ForegroundColor = foregroundColor.Value;
                    Console.Write(text);

                    Console.ForegroundColor = originalForegroundColor;
                }
                else
                {
                    Console.Write(text);
                }
            }
        }
    }
}
