/*
 * Opens URLs, files and folders with the operating system. It tries the native macOS route first,
 * then for links a Windows registry lookup of the default browser, and finally a shell-execute
 * launch. Each Try method returns false for blank input and reports failure as false instead of
 * throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace DalroVio.Utilities {
    /// <summary>
    /// A helper for opening URLs, files, and folders with the host OS.
    /// </summary>
    public static class LinkOpener {
        /// <summary>
        /// Cached browser path; only a non-blank value short-circuits later lookups, so an empty
        /// result is looked up again on the next call.
        /// </summary>
        private static string? m_browserPath;

        /// <summary>
        /// Keeps the first quoted token of a registry command, so "C:\Apps\browser.exe" --url "%1"
        /// gives C:\Apps\browser.exe, while an unquoted command is returned whole, arguments
        /// included.
        /// </summary>
        private static string cleanifyBrowserPath(string dirtyBrowserPath) {
            if (string.IsNullOrEmpty(dirtyBrowserPath)) return "";

            var tokens = dirtyBrowserPath.Split('"');

            return tokens.Length > 1 ? tokens[1] : tokens[0];
        }

        private static bool tryShellExecute(string target) {
            try {
                // UseShellExecute lets the OS pick the handler registered for the URL scheme or
                // file type.
                Process.Start(new ProcessStartInfo(target) {UseShellExecute = true});

                return true;
            }
            catch (Exception) {
                return false;
            }
        }

        public static string GetDefaultBrowserPath() {
            if (!string.IsNullOrWhiteSpace(m_browserPath)) return m_browserPath;

            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) {
                return "";
            }

            try {
                // UserChoice holds the ProgId of the user's chosen http handler; when it is
                // absent, the per-protocol command keys below are read instead.
                using var userChoice = Registry.CurrentUser.OpenSubKey(
                    "Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\http\\UserChoice",
                    false
                );

                if (userChoice == null) {
                    using var httpCommand = Registry.ClassesRoot.OpenSubKey("HTTP\\shell\\open\\command", false) ??
                                            Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\http", false);

                    if (httpCommand == null) {
                        return "";
                    }

                    var cleanHttpPath = cleanifyBrowserPath(httpCommand.GetValue(null) as string);

                    httpCommand.Close();

                    m_browserPath = cleanHttpPath;

                    return cleanHttpPath;
                }

                // Retrieve the browser path that corresponds to the browser name correspond to the progid in user choice
                var browserName = userChoice.GetValue("ProgId")?.ToString();

                userChoice.Close();

                var querySubkeyLiteral = "$BROWSER$\\shell\\open\\command";

                // A ProgId such as BrowserHTML gives the key BrowserHTML\shell\open\command, whose
                // default value holds the launch command.
                var targetQuery = querySubkeyLiteral.Replace("$BROWSER$", browserName);

                using var browserCommandKey = Registry.ClassesRoot.OpenSubKey(targetQuery);

                if (browserCommandKey == null) {
                    return "";
                }

                var cleanBrowserPath = cleanifyBrowserPath(browserCommandKey.GetValue(null) as string);

                browserCommandKey.Close();

                m_browserPath = cleanBrowserPath;

                return cleanBrowserPath;
            }
            catch (Exception) {
                // Registry access errors give an empty path, which sends TryOpenLink to shell
                // execution.
                return "";
            }
        }

        public static bool TryOpenLink(string url) {
            if (string.IsNullOrWhiteSpace(url)) return false;

            // Returns false off macOS, so other platforms fall through to the browser lookup.
            if (MacWorkspace.TryOpenUrl(url)) return true;

            var browserPath = GetDefaultBrowserPath();
            if (string.IsNullOrWhiteSpace(browserPath)) {
                return tryShellExecute(url);
            }

            try {
                // The URL is passed as a single argument, so the runtime quotes it for the command
                // line.
                Process.Start(browserPath, new[] { url });

                return true;
            }
            catch (Exception) {
                return tryShellExecute(url);
            }
        }

        public static bool TryOpenPath(string path) {
            if (string.IsNullOrWhiteSpace(path)) return false;

            return MacWorkspace.TryOpenFile(path) || tryShellExecute(path);
        }

        public static bool TryRevealPath(string path) {
            if (string.IsNullOrWhiteSpace(path)) return false;

            // Trailing separators are trimmed so /a/b/ is treated as the folder b inside /a; a
            // root such as / trims to empty and is kept as given.
            var nativePath = path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (string.IsNullOrEmpty(nativePath)) nativePath = path;

            if (MacWorkspace.TryRevealFile(nativePath)) return true;

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) {
                try {
                    Process.Start("explorer.exe", "/select,\"" + nativePath + "\"");

                    return true;
                }
                catch (Exception) {
                    // fall through and open the containing folder
                }
            }

            // Off Windows, or when explorer fails to start, the containing folder is opened
            // instead, or the path itself when it has no parent.
            var containingDirectory = Path.GetDirectoryName(nativePath);

            return TryOpenPath(string.IsNullOrEmpty(containingDirectory) ? nativePath : containingDirectory);
        }
    }
}
