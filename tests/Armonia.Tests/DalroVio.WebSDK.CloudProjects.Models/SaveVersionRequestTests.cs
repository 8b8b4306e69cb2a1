using DalroVio.WebSDK.CloudProjects.Enums;
using DalroVio.WebSDK.CloudProjects.Models.Requests;
using Xunit;

namespace Armonia.Tests.WebSDKCloudProjects
{
    public class SaveVersionRequestTests
    {
        [Fact]
        public void VersionFormCarriesProjectAndVersionFieldsWithTheFormatAsNumber()
        {
            var form = new SaveVersionRequest { ProjectName = "Arena", IsAutoSave = true, VersionFileFormat = ProjectVersionFileFormat.Paw4, FilePath = "/tmp/a.paw4" }.ToFormDataDictionary();

            Assert.Equal(19, form.Count);
            Assert.Equal(("Arena", "True", "1"), (form["ProjectName"], form["IsAutoSave"], form["VersionFileFormat"]));
            Assert.Equal(Guid.Empty.ToString(), form["ParentFolderId"]);
            Assert.Null(form["ContactEmail"]);
            Assert.DoesNotContain("FilePath", form.Keys);
        }
    }
}
