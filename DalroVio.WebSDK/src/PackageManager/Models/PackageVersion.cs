using DalroVio.WebSDK.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DalroVio.WebSDK.PackageManager.Models;

/// <summary>
/// One published version of a package of the store.
/// </summary>
public class PackageVersion : BaseModel
{
    public Guid PackageVersionId { get; set; }

    /// <summary>
    /// The package version, written as text ("1.2.0.0").
    /// </summary>
    [JsonConverter(typeof(VersionConverter))]
    public Version Version { get; set; }
}
