using System.Net.NetworkInformation;
using System.Numerics;
using DalroVio;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Diagnostics.Logging.Writers;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using Xunit;

namespace Armonia.Tests.CoreLibrary
{
    public class UtilityTests
    {
        [Fact]
        public void Fourier_EvaluatesTheDtftOfFirTaps()
        {
            var samples = Fourier.ComputeSamples(new[] { 1d, 1d }, 4, 0, 1, 2).ToArray();

            Assert.Equal(new Complex(2, 0), samples[0]);
            Assert.Equal(1d, samples[1].Real, 9);
            Assert.Equal(-1d, samples[1].Imaginary, 9);
            Assert.Equal(0d, samples[2].Magnitude, 9);
        }

        [Fact]
        public void MacAddresses_CountAcrossByteBoundaries()
        {
            var first = PhysicalAddress.Parse("00-11-22-33-44-FE");

            Assert.Equal(new[] { "0011223344FE", "0011223344FF", "001122334500" },
                first.Range(PhysicalAddress.Parse("00-11-22-33-45-00")).Select(a => a.ToString()));
            Assert.Equal(first, first.Sum(258).Subtract(258));
            Assert.Equal("FFFFFFFFFFFF", PhysicalAddress.Parse("00-00-00-00-00-00").Previous().ToString());
        }

        [Fact]
        public void ThreadSafeDictionary_AddIfNotExist_KeepsTheFirstValue()
        {
            var dictionary = new ThreadSafeDictionary<string, int>();

            Assert.True(dictionary.AddIfNotExist("a", 1));
            Assert.False(dictionary.AddIfNotExist("a", 2));
            Assert.True(dictionary.Remove("a", out int removed) && removed == 1 && dictionary.Count == 0);
        }

        [Fact]
        public void BinaryFileLog_KeepsOnlyMessagesItsFilterAllows()
        {
            var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "log.bin");
            var manager = new LogWriterManager();
            manager.Add(new BinaryFileLogWriter(path) { Filter = LogMessageFilter.Warnings });

            manager.Write(LogMessageType.Information, "skipped");
            manager.Write(LogMessageType.Error, "disk full");

            for (var i = 0; i < 100 && (!File.Exists(path) || new FileInfo(path).Length == 0); i++)
                Thread.Sleep(50);
            using var reader = new BinaryReader(File.OpenRead(path));
            var message = new LogMessage(reader);

            Assert.Equal((LogMessageType.Error, "disk full"), (message.Type, message.Text));
            Assert.Equal(reader.BaseStream.Length, reader.BaseStream.Position);
        }

        [Fact]
        public void LogMessage_KeepsANetworkTraceTypeThroughBinarySerialization()
        {
            using var stream = new MemoryStream();
            new LogMessage(DateTime.Now, LogMessageType.NetworkTrace, "rx 12 bytes").WriteBinary(new BinaryWriter(stream));
            stream.Position = 0;

            Assert.Equal(LogMessageType.NetworkTrace, new LogMessage(new BinaryReader(stream)).Type);
        }

        [Fact]
        public void TextFileLog_FlushWritesMessagesQueuedAfterTheLastWrite()
        {
            var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "log.txt");
            var writer = new TextFileLogWriter(path);
            writer.Write(new LogMessage(DateTime.Now, LogMessageType.Information, "started"));
            for (var i = 0; i < 100 && (!File.Exists(path) || new FileInfo(path).Length == 0); i++)
                Thread.Sleep(50);
            Thread.Sleep(200);

            writer.Write(new LogMessage(DateTime.Now, LogMessageType.Error, "stopped"));
            writer.Flush();

            Assert.EndsWith("stopped", File.ReadAllLines(path).Last());
        }

        [Fact]
        public void ZipHelper_CompressesFilesAndExtractsOneBack()
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            var source = Path.Combine(folder, "preset.txt");
            File.WriteAllText(source, "gain=-3");
            var zip = Path.Combine(folder, "out.zip");

            Assert.True(SharpZipLibHelper.CompressFiles(new[] { source }, zip));
            Assert.True(SharpZipLibHelper.ExtractFile(zip, "preset.txt", Path.Combine(folder, "back.txt")));
            Assert.Equal("gain=-3", File.ReadAllText(Path.Combine(folder, "back.txt")));
            Assert.False(SharpZipLibHelper.ExtractFile(zip, "missing.txt", Path.Combine(folder, "none.txt")));
        }

        [Fact]
        public void ThreadSafeObservableCollection_NotifiesAfterReleasingTheLock_AndRefusesChangesFromHandlers()
        {
            var zones = new ThreadSafeObservableCollection<string>();
            var view = zones.AsReadOnly();
            var seen = new List<string>();
            view.CollectionChanged += (s, e) =>
            {
                seen.Add($"{e.Action}:{view.Count}");
                if (view.Count == 2) Assert.Throws<InvalidOperationException>(() => zones.Add("nested"));
            };

            zones.Add("a");
            zones.AddRange(new[] { "b" });
            zones.Remove("a");

            Assert.Equal(new[] { "Add:1", "Add:2", "Remove:1" }, seen);
            Assert.Equal(new[] { "b" }, view);
        }
    }
}
