using DalroVio.WebSDK.SpeakerMate.Enums;
using DalroVio.WebSDK.SpeakerMate.Responses;
using Newtonsoft.Json.Linq;

namespace DalroVio.WebSDK.SpeakerMate;

/// <summary>
///     Typed access to the values of a <see cref="ReadResponse"/>, which arrive as JSON tokens.
/// </summary>
public static class SpeakerMateValueExtensions
{
    public static T GetValue<T>(this ReadResponseValue value)
    {
        return value.Value switch
        {
            null => default,
            JToken token => token.ToObject<T>(),
            T typed => typed,
            _ => (T)Convert.ChangeType(value.Value, typeof(T), System.Globalization.CultureInfo.InvariantCulture)
        };
    }

    /// <summary>
    ///     The value read for <paramref name="key"/>; throws when the reply has no such key.
    /// </summary>
    public static T GetValue<T>(this IEnumerable<ReadResponseValue> values, SpeakerMateKeyId key) =>
        values.First(x => x.Key == key).GetValue<T>();
}
