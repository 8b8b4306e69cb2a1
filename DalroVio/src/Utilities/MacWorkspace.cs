/*
 * Opens URLs and files, and reveals files in the file viewer, on macOS by sending Objective-C
 * messages to NSWorkspace through the libobjc runtime. Each public Try method returns false off
 * macOS, on blank input, when any class, string or URL handle it needs comes back zero, or when a
 * call throws. After a successful open or reveal, keepTargetInFront retains the current
 * application object and passes it to watchTarget on a background task.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace DalroVio.Utilities {
    /// <summary>
    /// Small Objective-C bridge used to avoid shelling out with `open`, which can activate the terminal window.
    ///
    /// This keep chasing after the front when the default openners stole the focus from this app.
    /// </summary>
    internal static partial class MacWorkspace {
        private static readonly int m_processId = Process.GetCurrentProcess().Id;

        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_autoreleasePoolPush")]
        private static extern nint ObjCAutoreleasePoolPush();

        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_autoreleasePoolPop")]
        private static extern void ObjCAutoreleasePoolPop(nint pool);

        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_getClass", CharSet = CharSet.Ansi)]
        private static extern nint ObjCGetClass(string name);

        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "sel_registerName", CharSet = CharSet.Ansi)]
        private static extern nint ObjCRegisterSelector(string name);

        /// <summary>
        /// objc_msgSend is declared once per argument and return shape because the native call
        /// passes exactly what the managed signature supplies, so each overload must match the
        /// selector it is used with.
        /// </summary>
        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        private static extern nint ObjCSendMessage(nint receiver, nint selector);

        /// <summary>
        /// Objective-C BOOL is one byte, hence the I1 return marshaling on the bool overloads.
        /// </summary>
        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool ObjCSendMessageBoolWithHandle(nint receiver, nint selector, nint handle);

        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool ObjCSendMessageBoolWithTwoHandles(nint receiver, nint selector, nint first, nint second);

        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        private static extern nint ObjCSendMessageWithHandle(nint receiver, nint selector, nint handle);

        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool ObjCSendMessageBoolWithHandleAndOptions(nint receiver, nint selector, nint handle, ulong options);

        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        private static extern int ObjCSendMessageInt(nint receiver, nint selector);

        /// <summary>
        /// The byte array is marshaled as a pointer to its first element, which
        /// stringWithUTF8String: reads as a C string.
        /// </summary>
        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        private static extern nint ObjCSendMessageWithUtf8(nint receiver, nint selector, byte[] utf8);

        /// <summary>
        /// fileURLWithPath: takes a plain filesystem path, so spaces and similar characters need no
        /// percent-encoding, unlike the string given to createUrl.
        /// </summary>
        private static nint createFileUrl(string path) {
            var nsPath = createString(path);
            if (nsPath == nint.Zero) return nint.Zero;

            return ObjCSendMessageWithHandle(
                ObjCGetClass("NSURL"),
                ObjCRegisterSelector("fileURLWithPath:"),
                nsPath
            );
        }

        private static nint createString(string text) {
            // The appended NUL terminates the C string the selector expects; without it the native
            // side would read past the end of the array.
            return ObjCSendMessageWithUtf8(
                ObjCGetClass("NSString"),
                ObjCRegisterSelector("stringWithUTF8String:"),
                Encoding.UTF8.GetBytes(text + "\0")
            );
        }

        private static nint createUrl(string url) {
            var nsUrlString = createString(url);
            if (nsUrlString == nint.Zero) return nint.Zero;

            // URLWithString: yields nil for a malformed string, which openUrl treats as failure.
            return ObjCSendMessageWithHandle(
                ObjCGetClass("NSURL"),
                ObjCRegisterSelector("URLWithString:"),
                nsUrlString
            );
        }

        /// <summary>
        /// Returns the frontmost application handle and its process id, or zero with process id 0
        /// when the workspace or the application is unavailable.
        /// </summary>
        private static nint frontmostApplication(out int processId) {
            processId = 0;

            var workspace = sharedWorkspace();
            if (workspace == nint.Zero) return nint.Zero;

            var application = ObjCSendMessage(workspace, ObjCRegisterSelector("frontmostApplication"));
            if (application == nint.Zero) return nint.Zero;

            processId = ObjCSendMessageInt(application, ObjCRegisterSelector("processIdentifier"));

            return application;
        }

        private static void keepTargetInFront() {
            // Any failure here is swallowed, so an open that already succeeded is never reported
            // as a failure.
            try {
                var runningApplication = ObjCGetClass("NSRunningApplication");
                if (runningApplication == nint.Zero) return;

                var current = ObjCSendMessage(runningApplication, ObjCRegisterSelector("currentApplication"));
                if (current == nint.Zero) return;

                // The retain keeps the application object valid for the background task, which
                // outlives this call.
                ObjCSendMessage(current, ObjCRegisterSelector("retain"));

                Task.Run(() => watchTarget(current));
            }
            catch (Exception) {  }
        }

        private static bool openUrl(nint nsUrl) {
            if (nsUrl == nint.Zero) return false;

            var workspace = sharedWorkspace();
            // openURL: reports whether the URL was handed to a handler, and only then is the
            // front-keeping step started.
            if (workspace == nint.Zero || !ObjCSendMessageBoolWithHandle(workspace, ObjCRegisterSelector("openURL:"), nsUrl)) {
                return false;
            }

            keepTargetInFront();

            return true;
        }

        private static nint sharedWorkspace() {
            var workspaceClass = ObjCGetClass("NSWorkspace");
            if (workspaceClass == nint.Zero) return nint.Zero;

            return ObjCSendMessage(workspaceClass, ObjCRegisterSelector("sharedWorkspace"));
        }

        /// <summary>
        /// Durations in milliseconds and a count; LIBOBJC repeats the library path written in each
        /// import.
        /// </summary>
        private const int      FRONT_POLL_INTERVAL_MS   = 15;
        private const int      FRONT_RESTORE_COOLDOWN_MS = 120;
        private const int      FRONT_MAX_RESTORES        = 3;
        private const int      FRONT_WATCH_MS            = 2500;
        private const string   LIBOBJC                   = "/usr/lib/libobjc.dylib";

        public static bool TryOpenFile(string path) {
            // The platform check comes first, so non-macOS hosts never load libobjc.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.OSX) || string.IsNullOrWhiteSpace(path)) return false;

            try {
                return openUrl(createFileUrl(path));
            }
            catch (Exception) {
                return false;
            }
        }

        public static bool TryRevealFile(string path) {
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.OSX) || string.IsNullOrWhiteSpace(path)) return false;

            try {
                var workspace = sharedWorkspace();
                var nsPath    = createString(path);
                var nsRoot    = createString("");

                // All three handles must be non-zero before the selector is sent, and its BOOL
                // result decides the return value.
                if (workspace == nint.Zero || nsPath == nint.Zero || nsRoot == nint.Zero ||
                    !ObjCSendMessageBoolWithTwoHandles(
                        workspace,
                        ObjCRegisterSelector("selectFile:inFileViewerRootedAtPath:"),
                        nsPath,
                        nsRoot
                    )) {
                    return false;
                }

                keepTargetInFront();

                return true;
            }
            catch (Exception) {
                return false;
            }
        }

        public static bool TryOpenUrl(string url) {
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.OSX) || string.IsNullOrWhiteSpace(url)) return false;

            try {
                return openUrl(createUrl(url));
            }
            catch (Exception) {
                return false;
            }
        }
    }
}
