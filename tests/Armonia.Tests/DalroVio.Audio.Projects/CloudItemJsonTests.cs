using DalroVio.Audio.Projects.Cloud.Models.Serializable;
using DalroVio.Audio.Projects.Cloud.Models.Serializable.Converters;
using Newtonsoft.Json;
using Xunit;

namespace Armonia.Tests.AudioProjects;

public class CloudItemJsonTests
{
    // With the resolver a concrete item is read as its own type, not as the type the item converter guesses.
    [Fact]
    public void ResolverReadsAFolderAsAFolderEvenWithoutItems()
    {
        var settings = new JsonSerializerSettings { ContractResolver = new BaseSpecifiedConcreteClassConverter() };

        var folder = JsonConvert.DeserializeObject<FolderJson>("{\"Name\":\"Root\"}", settings);

        Assert.Equal("Root", folder.Name);
    }
}
