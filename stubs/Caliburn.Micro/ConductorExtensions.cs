// Stand-in for Caliburn.Micro's ConductorExtensions (old synchronous API): closing an item through its conductor.
namespace Caliburn.Micro
{
    public static class ConductorExtensions
    {
        /// <summary>
        /// Closes the item: the conductor deactivates it with close set.
        /// </summary>
        public static void CloseItem(this IConductor conductor, object item)
        {
            conductor.DeactivateItem(item, true);
        }
    }
}
