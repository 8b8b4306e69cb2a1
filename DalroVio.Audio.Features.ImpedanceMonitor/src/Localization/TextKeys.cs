/*
 * Provides fixed string keys for looking up display text, each exposed as a static get-only
 * property that returns the same literal on every read.
 */
namespace DalroVio.Audio.Features.ImpedanceMonitor.Localization
{
    public static class TextKeys
    {
        public static string CustomCurve => "TEXT_CustomCurve";
        public static string YScale => "TEXT_YScale";
        public static string MagnitudeBoundsFormat => "TEXT_MagnitudeBounds__1";
        public static string PhaseBoundsFormat => "TEXT_PhaseBounds__1";
        /// <summary>
        /// Unlike the other keys, this one starts with MONITOR_ rather than TEXT_, so any table it
        /// is looked up in must use this exact name.
        /// </summary>
        public static string NewCurve => "MONITOR_NewCurve";
        public static string Imp => "TEXT_Imp";
        public static string RefreshImpGraphs => "TEXT_RefreshImpGraphs";
        public static string RefreshAvgImp => "TEXT_RefreshAvgImp";
        public static string Rulers => "TEXT_Rulers";
        public static string Curves => "TEXT_Curves";
        public static string CurrentValues => "TEXT_CurrentValues";

    }
}
