using DalroVio.Extensions;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Web;

namespace DalroVio.WebSDK.Helpers;

/// <summary>
/// Turns name/value pairs into a URL query string with a leading question mark. Every overload
/// funnels into the generic enumerable version. It formats IFormattable values with the invariant
/// culture, URL-encodes each value but not the name, drops pairs whose value is null and joins the
/// rest with ampersands.
/// </summary>
public static class HttpHelper
{
    public static string CreateQueryString(params (string Name, object Value)[] parameters)
        => CreateQueryString<object>(parameters);

    public static string CreateQueryString<TValue>(params (string Name, TValue Value)[] parameters)
    {
#nullable disable
        // An empty array returns null directly. An enumerable that yields no non-null values also
        // ends with default, which is null for string.
        if (parameters.Length == 0)
        {
            return null;
        }
#nullable restore

        return CreateQueryString(parameters.AsEnumerable());
    }

    public static string CreateQueryString(IEnumerable<(string Name, object Value)> parameters)
        => CreateQueryString<object>(parameters);
    
    public static string CreateQueryString<TValue>(IEnumerable<(string Name, TValue Value)> parameters)
    {
        IEnumerableExtensions.WhereSelector<(string Name, TValue Value), string> encode = ((string Name, TValue Value) item, out string res) =>
        {
            var value = item.Value is IFormattable formattable
                ? formattable.ToString(null, CultureInfo.InvariantCulture)
                : item.Value?.ToString();

            if (value is not null)
            {
                res = $"{item.Name}=" + HttpUtility.UrlEncode(value);

                return true;
            }

            res = string.Empty;

            return false;
        };

        var clientQueryString = string.Join('&', parameters.SelectWhere(encode));
        // Example: (page, 2), (q, "a b"), (x, null) gives "?page=2&q=a+b".
        var queryStringResult = !string.IsNullOrEmpty(clientQueryString) ? $"?{clientQueryString}" : default!;

        return queryStringResult;
    }
}
