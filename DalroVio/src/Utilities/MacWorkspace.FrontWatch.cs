using System.Diagnostics;
using System.Threading;

namespace DalroVio.Utilities {
    internal static partial class MacWorkspace {
        /// <summary>
        /// For FRONT_WATCH_MS after an open, polls the frontmost application every
        /// FRONT_POLL_INTERVAL_MS; when another application took the front, the target (this
        /// application) is activated again, at most FRONT_MAX_RESTORES times and waiting
        /// FRONT_RESTORE_COOLDOWN_MS after each. The target retained by keepTargetInFront is
        /// released at the end.
        /// </summary>
        private static void watchTarget(nint target) {
            // NSApplicationActivateIgnoringOtherApps
            const ulong activateIgnoringOtherApps = 1 << 1;

            try {
                var watch = Stopwatch.StartNew();
                var restores = 0;

                while (watch.ElapsedMilliseconds < FRONT_WATCH_MS && restores < FRONT_MAX_RESTORES) {
                    var pool = ObjCAutoreleasePoolPush();
                    var restored = false;

                    try {
                        frontmostApplication(out var frontProcessId);

                        if (frontProcessId != 0 && frontProcessId != m_processId) {
                            restored = ObjCSendMessageBoolWithHandle(target, ObjCRegisterSelector("activateWithOptions:"), (nint)activateIgnoringOtherApps);
                            restores++;
                        }
                    }
                    finally {
                        ObjCAutoreleasePoolPop(pool);
                    }

                    Thread.Sleep(restored ? FRONT_RESTORE_COOLDOWN_MS : FRONT_POLL_INTERVAL_MS);
                }
            }
            catch (Exception) { }
            finally {
                ObjCSendMessage(target, ObjCRegisterSelector("release"));
            }
        }
    }
}
