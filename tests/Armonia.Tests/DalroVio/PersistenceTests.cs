using DalroVio.IO;
using File = System.IO.File;
using Path = System.IO.Path;
using Directory = System.IO.Directory;
using DalroVio.Serialization;
using Xunit;

namespace Armonia.Tests.CoreLibrary
{
    public class PersistenceTests
    {
        public class Preset
        {
            public string Name { get; set; }
            public double Gain { get; set; }
        }

        private static FileTypeHandler TextHandler(string extension) => new FileTypeHandler(extension, "Text preset",
            (string path, Type type, out object data) => { data = new Preset { Name = File.ReadAllText(path) }; return true; },
            (path, data) => { File.WriteAllText(path, ((Preset)data).Name); return true; },
            typeof(Preset));

        [Fact]
        public void FileTypeManager_ExportsAndImportsThroughTheHandlerOfTheExtension()
        {
            var manager = new FileTypeManager();
            Assert.True(manager.Register("Preset", TextHandler(".txt")));
            Assert.True(manager.Register("Preset", new FileTypeHandler(".csv", "Csv preset", null, (p, d) => true, typeof(Preset))));
            var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "a.txt");

            Assert.True(manager.TryExport("Preset", path, new Preset { Name = "Live" }));
            Assert.True(manager.TryImport("Preset", path, out Preset imported));
            Assert.Equal("Live", imported.Name);
            Assert.Null(manager.TryImport("Preset", "b.xml", out Preset _));
            Assert.Equal("Text preset (*.txt)|*.txt", manager.GetDialogFilter("Preset", FileDialogType.Import));
            Assert.Equal("Text preset (*.txt)|*.txt|Csv preset (*.csv)|*.csv", manager.GetDialogFilter("Preset", FileDialogType.Export));
        }

        [Fact]
        public void FileTypeManager_FindsAHandlerRegisteredWithAnUpperCaseExtension()
        {
            var manager = new FileTypeManager();
            manager.Register("Preset", TextHandler(".MAF"));

            Assert.True(manager.TryGetFileTypeHandler("Preset", ".MAF", out var handler));
            Assert.Equal(".MAF", handler.Extension);
        }

        [Fact]
        public void Serializer_RoundTripsXml()
        {
            var xml = Serializer<Preset>.GetXml(new Preset { Name = "Hall", Gain = -3.5 });
            var preset = Serializer<Preset>.LoadXmlString(xml);

            Assert.Equal(("Hall", -3.5), (preset.Name, preset.Gain));
        }
    }
}
