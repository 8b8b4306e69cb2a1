using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.Text;
using Armonia.Tests.Entities;
using Armonia.Tests.Equalizers;
using DalroVio.Audio.Models.Ipal;
using DalroVio.Audio.Models.Ipal.IPAL;
using DalroVio.Audio.Models.Ipal.MDrive;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Network;
using DalroVio.Utilities;
using IPALProtocol;
using IPALProtocol.Commands;
using IPALProtocol.Operations;
using Xunit;
using IpalEntity = DalroVio.Audio.Models.Ipal.IPAL.IPAL;

namespace Armonia.Tests.Ipal
{
    // The channel's equalizer registers with the host's custom-curve library through the process-wide provider.
    [Collection("Caliburn IoC")]
    public class IpalEntityTests : IDisposable
    {
        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public IpalEntityTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(EqualizerFilterTests.Curves)) });

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        private sealed class Host : IEntityModelPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public EntityModelManager ModelManager { get; } = new();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // The plug-in as its activation creates it (its one non-public constructor taking the host); the plug-in
        // finder's metadata scan cannot read this assembly here (it references WPF), so the test starts at the plug-in.
        private static Dictionary<string, IEntityModel> PluginModels()
            => ((EntityModelPlugin)Activator.CreateInstance(typeof(IPALSeriesPlugin), BindingFlags.NonPublic | BindingFlags.Instance,
                null, new object[] { new Host() }, null)!).Models.ToDictionary(m => m.UniqueId);

        private static IpalEntity NewIpal() => (IpalEntity)PluginModels()["IPAL MOD 1.0"].CreateEntity(null);

        // The plug-in offers the IPAL and M-Drive models; each creates its entity, the
        // M-Drive one with the M-Drive channel (its limiters, speaker and gate).
        [Fact]
        public void Plugin_OffersIpalAndMDrive_EachCreatingItsEntity()
        {
            var models = PluginModels();

            var ipal = Assert.IsType<IpalEntity>(models["IPAL MOD 1.0"].CreateEntity(null));
            var mdrive = Assert.IsType<MDRIVE>(models["M-Drive 1.0"].CreateEntity(null));

            Assert.IsType<IPALChannel>(ipal.Channel);
            Assert.IsType<MDRIVEChannel>(mdrive.Channel);
            Assert.Equal(70, ((DalroVio.Audio.Components.Details.NumericalStateDetails)ipal.Channel.ThermalLimiter.Threshold.StateDetails).Maximum);
        }

        // The IPAL device at bus address 07, as discovery leaves it.
        private static ConversionContext Device()
        {
            var entity = (RemoteEntity)Activator.CreateInstance(typeof(RemoteEntity), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new CommunicationManager("TEST", 11, 4096), "IPAL|1", "IPAL", "1" }, null);
            typeof(RemoteEntity).GetProperty(nameof(RemoteEntity.ProtocolId)).SetValue(entity, "07");
            return new ConversionContext(entity);
        }

        // A reply from address 07: STX, "07", message id, model "I0", payload, checksum, ETX, reserved bytes escaped.
        private static byte[] Reply(byte id, IEnumerable<byte> payload)
        {
            var raw = new List<byte> { 0x02, (byte)'0', (byte)'7', id, 0x49, 0x30 };
            raw.AddRange(payload);
            byte cks = 0;
            raw.ForEach(b => cks ^= b);
            raw.Add(cks is 0 or 2 or 3 ? (byte)(cks + 0x0a) : cks);
            var frame = new List<byte> { 0x02 };
            foreach (var b in raw.Skip(1))
                frame.AddRange(b is 2 or 3 or 0x1b or 0x7b or 0x7d ? new[] { (byte)0x1b, (byte)(b + 0x40) } : new[] { b });
            frame.Add(0x03);
            return frame.ToArray();
        }

        // A linked IPAL whose initialization the device answered (the aggregated answer of the link's batch).
        private static (IpalEntity, TestLinker) LinkedIpal()
        {
            var ipal = NewIpal();
            ipal.IgnoreNextDesynchronization = true;
            var dev = new TestLinker();
            dev.Link(ipal);
            var init = dev.Sent.OfType<AggregatedCommand>().Single();
            var answer = (Operation)Activator.CreateInstance(typeof(AggregatedOperation), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { Array.Empty<Operation>() }, null)!;
            Assert.True(dev.Reply(ipal, answer, init));
            Assert.False(ipal.IsInitializing);
            return (ipal, dev);
        }

        // Over IPALProtocol.Messages: an edit of the channel goes out as the IPAL frame the handler builds; the device's
        // name read back through the handler sets the unit's name; a reply shorter than it declares is refused and
        // leaves the name as it was.
        [Fact]
        public void ChannelEdit_IsFramedForTheDevice_AndNameReplySetsTheName()
        {
            var (ipal, dev) = LinkedIpal();
            var handler = new IPALProtocolHandler();
            var context = Device();

            ipal.Channel.PhaseReversed.EditableState = true;

            var command = Assert.IsType<SetChannelPhaseReversedCommand>(dev.Sent.Last());
            // STX "07" 'x' "04" 'H' (set a DSP parameter), then in hex digits the PhaseReversed code "80" and the
            // reversed value 1, the checksum, ETX
            var bytes = handler.Convert(context, command).Single().Encode();
            Assert.Equal("02-30-37-78-30-34-48-38-30-30-30-30-30-30-30-30-30-30-31-38-03", BitConverter.ToString(bytes));

            var name = new byte[80];
            Encoding.UTF8.GetBytes("Stage left").CopyTo(name, 0);
            var reply = Reply(0x52, BitConverter.GetBytes((short)10).Concat(BitConverter.GetBytes((short)80)).Concat(name));
            var read = new GetNameCommand();
            var op = handler.Convert(context, handler.Convert(context, read).Single(), handler.Translate(null, handler.Slice(null, reply, 0, reply.Length).Single())).Single();
            Assert.True(dev.Reply(ipal, op, read));
            Assert.Equal("Stage left", ipal.Name);

            var shortReply = Reply(0x52, new byte[] { 10, 0, 80, 0, 0x41, 0x42 });
            var refused = handler.Convert(context, null, handler.Translate(null, handler.Slice(null, shortReply, 0, shortReply.Length).Single())).Single();
            Assert.False(dev.Reply(ipal, refused, read));
            Assert.Equal("Stage left", ipal.Name);
        }

        // Lock: a password stored on the unit locks it; without the IPAL licence (the licence
        // server refuses) the right password does not unlock it and no access level is granted.
        [Fact]
        public void LockedIpal_WithoutTheLicence_StaysLockedForTheRightPassword()
        {
            var ipal = NewIpal();

            ipal.LockPassword.EditableState = IPALLockingManager.CryptLockPassword("1234");

            Assert.False(IPALLockingManager.Istance.HasValidIpalLicence);
            Assert.False(IPALLockingManager.Istance.TryUnlock(ipal, "1234"));
            Assert.False(IPALLockingManager.Istance.CheckAccessLevel(ipal, IPALLockingManager.AccessLevel.AL1));
        }
    }
}
