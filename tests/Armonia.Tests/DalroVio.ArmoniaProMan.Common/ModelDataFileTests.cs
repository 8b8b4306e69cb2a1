using Caliburn.Micro;
using DalroVio.ArmoniaProMan.Common.Model;
using DalroVio.Entities;
using Xunit;

namespace Armonia.Tests.ProManCommon
{
    public class ModelDataFileTests : IDisposable
    {
        readonly string m_root = Directory.CreateTempSubdirectory("models").FullName;

        public void Dispose() => Directory.Delete(m_root, true);

        string Folder(DspType dspType) => Directory.CreateDirectory(Path.Combine(m_root, dspType.ToString())).FullName;

        // A Loto model is stored in its DSP type's folder and read back as a Loto model with
        // its banks and slots (the slot's file name, not its local path); a model with no unique id takes
        // its name.
        [Fact]
        public void LotoModel_IsWrittenAndReadBackFromItsDspFolder()
        {
            var bank = new LotoBank(0) { Description = "Main", BankColor = LotoLedColorsEnum.Off };
            bank.LotoSlots.Add(new PamLotoSlot(2, null) { FilePath = Path.Combine(m_root, "voice.pam") });
            var model = new LotoModelData { Name = "AMP-8004", DSPType = DspType.Loto, Family = "Lotos", LotoBanks = new BindableCollection<LotoBank> { bank } };
            model.EEPromPresetsList.Add(new EEPromPreset("P1", true));
            ModelDataProvider.StoreModelData(model, Path.Combine(Folder(DspType.Loto), "AMP-8004.xml"));

            var read = Assert.IsType<LotoModelData>(Assert.Single(ModelDataProvider.LoadModelsDataFromDir(m_root)));
            Assert.Equal(("AMP-8004", "AMP-8004", DspType.Loto), (read.Name, read.UniqueId, read.DSPType));
            Assert.Equal("P1", Assert.Single(read.EEPromPresetsList).PresetName);
            var slot = Assert.IsType<PamLotoSlot>(Assert.Single(Assert.Single(read.LotoBanks).LotoSlots));
            Assert.Equal((2, "voice.pam", null), (slot.MemoryPosition, slot.FileName, slot.FilePath));
        }

        // A TTM model reads back from its folder as a TTM model, and a QSys model as a plain model.
        [Fact]
        public void TtmAndQSysModels_ReadBackWithTheirOwnTypes()
        {
            ModelDataProvider.StoreModelData(new TTMModelData { Name = "T1", DSPType = DspType.PantherTTM }, Path.Combine(Folder(DspType.PantherTTM), "t1.xml"));
            ModelDataProvider.StoreModelData(new ModelData { Name = "Q1", DSPType = DspType.PantherQSys }, Path.Combine(Folder(DspType.PantherQSys), "q1.xml"));

            var read = ModelDataProvider.LoadModelsDataFromDir(m_root);
            Assert.IsType<TTMModelData>(Assert.Single(read, m => m.Name == "T1"));
            Assert.IsType<ModelData>(Assert.Single(read, m => m.Name == "Q1"));
        }

        // A damaged model file is refused: the folder it is in yields nothing, other folders still read;
        // the file library reads an unreadable file as no list at all, and a missing one as a new empty list.
        [Fact]
        public void DamagedFiles_AreRefused()
        {
            ModelDataProvider.StoreModelData(new MezzoModelData { Name = "M1", UniqueId = "m1", DSPType = DspType.Mezzo }, Path.Combine(Folder(DspType.Mezzo), "m1.xml"));
            File.WriteAllText(Path.Combine(Folder(DspType.Panther), "broken.xml"), "<ModelData><Name>half");

            var read = Assert.Single(ModelDataProvider.LoadModelsDataFromDir(m_root));
            Assert.IsType<MezzoModelData>(read);

            var library = Path.Combine(m_root, "files.xml");
            Assert.Empty(FileProvider.LoadFileDataFromDir(library));
            Assert.True(File.Exists(library));
            File.WriteAllText(library, "<ArrayOfGenericFile><GenericFile");
            Assert.Null(FileProvider.LoadFileDataFromDir(library));
        }

        // A write that fails is reported to the caller, not dropped.
        [Fact]
        public void FailedLibraryWrite_IsReported()
        {
            Assert.ThrowsAny<IOException>(() => FileProvider.StoreFileData(new List<GenericFile>(), Path.Combine(m_root, "missing", "files.xml")));
        }
    }
}
