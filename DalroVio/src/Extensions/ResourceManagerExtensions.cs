/*
 * Lists the cultures a ResourceManager holds in its non-public ResourceSets table, read by
 * reflection only when enumerated; if that field is missing or not a Hashtable, nothing is
 * yielded.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace DalroVio.Extensions;

public static class ResourceManagerExtensions
{
    public static IEnumerable<CultureInfo> GetCurrenltyAvailableCultures(this ResourceManager manager)
    {
        if (manager.GetType().GetField("ResourceSets", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(manager) is System.Collections.Hashtable table)
        {
            foreach (CultureInfo cultureInfo in table.Keys)
            {
                yield return cultureInfo;
            }
        }
    }
}
