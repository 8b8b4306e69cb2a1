// Stand-in for the DefaultBoolean extension methods of DevExpress.Data, as the project's code calls them.
namespace DevExpress.Utils
{
    public static class DefaultBooleanExtensions
    {
        /// <summary>
        /// True and False map to themselves; Default maps to <paramref name="defaultValue"/>.
        /// </summary>
        public static bool ToBoolean(this DefaultBoolean value, bool defaultValue)
        {
            return value == DefaultBoolean.Default ? defaultValue : value == DefaultBoolean.True;
        }
    }
}
