/*
 * Derives key-repeat timings from the system keyboard settings. It also reaches Popup.Reposition
 * and Slider.SnapToTick, internal WPF methods, by a reflection lookup on every call.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DalroVio.Controls.Helpers
{
    public static class SliderHelper
    {
        public static int GetKeyboardDelay()
        {
            int keyboardDelay = SystemParameters.KeyboardDelay;
            // Values outside 0..3 are treated as 0; 0 gives 250 and 3 gives 1000.
            if (keyboardDelay < 0 || keyboardDelay > 3)
                keyboardDelay = 0;

            return (keyboardDelay + 1) * 250;
        }

        public static int GetKeyboardSpeed()
        {
            int keyboardSpeed = SystemParameters.KeyboardSpeed;
            if (keyboardSpeed < 0 || keyboardSpeed > 31)
                keyboardSpeed = 31;

            // Maps 0..31 onto 400 down to 33 with integer division. For example, 15 gives
            // 16*367/31 = 189, plus 33 = 222, and 31 gives 33; out-of-range values count as 31.
            return (31 - keyboardSpeed) * (400 - 33) / 31 + 33;
        }

        //internal void Reposition();
        public static void Reposition(this Popup popup)
        {
            var method = typeof(Popup).GetMethod("Reposition", BindingFlags.Instance | BindingFlags.NonPublic);
            if (method == null)
                return;

            method.Invoke(popup, null);
        }

        //internal double SnapToTick(double valueToSnap)
        public static double SnapToTick(this Slider slider, double valueToSnap)
        {
            var method = typeof(Slider).GetMethod("SnapToTick", BindingFlags.Instance | BindingFlags.NonPublic);
            // If the method is missing or returns null, the input comes back unsnapped.
            if (method == null)
                return valueToSnap;

            return (double?)method.Invoke(slider, new object[] { valueToSnap }) ?? valueToSnap;
        }
    }
}
