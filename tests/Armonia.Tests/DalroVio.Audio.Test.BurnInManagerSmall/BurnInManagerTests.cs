using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Serialization;
using DalroVio.Audio.Test.BurnInManagerSmall;
using Xunit;

namespace Armonia.Tests.BurnInManagerSmall
{
    // The burn-in engine as AmpBurnInManager runs it on a station ini file. Its form-bound parts
    // (MessageBox, DoEvents, the BurnInSession bitmaps) cannot load here, so these reach the
    // configuration, the rack reload/save and the DHCP-helper lookup.
    public class BurnInManagerTests
    {
        static string NewStation(string ini)
        {
            string dir = Path.Combine(Path.GetTempPath(), "bim_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "s.ini"), "[System]\nNum Shelves=8\n[Paths]\nLast Rack Session File=" + Path.Combine(dir, "rack.xml")
                + "\nConnections Counter File=" + Path.Combine(dir, "cc.xml") + "\n" + ini);
            return dir;
        }

        [Theory]
        [InlineData("1", "30", "DHCP Enabled=1", "DHCP Lease Duration=30")]
        [InlineData("true", "abc", "DHCP Enabled=0", "DHCP Lease Duration=15")]
        [InlineData("0", "-5", "DHCP Enabled=0", "DHCP Lease Duration=15")]
        public void Station_config_reads_DHCP_settings_and_writes_them_back(string enabled, string lease, string enabledOut, string leaseOut)
        {
            string dir = NewStation("[HW Config]\nDHCP Enabled=" + enabled + "\nDHCP Lease Duration=" + lease + "\nDHCP Start Address=10.0.0.5\n");
            new AmpBurnInManager(Path.Combine(dir, "s.ini")).WriteConfiguration();
            string written = File.ReadAllText(Path.Combine(dir, "s.ini"));
            Assert.Contains(enabledOut, written);
            Assert.Contains(leaseOut, written);
            Assert.Contains("DHCP Start Address=10.0.0.5", written);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(5)]
        public void Rack_session_reloads_onto_its_shelf_and_saves_back(int shelf)
        {
            string dir = NewStation("");
            var saved = new BurninSessionLoading();
            saved.PF[shelf] = "PF1"; saved.Serial[shelf] = "SN9[B1][B2]"; saved.MAC[shelf] = "001122334455";
            saved.WIFIMAC[shelf] = "A0B0C0D0E0F0"; saved.OEMSerialNumber[shelf] = ""; saved.MSN[shelf] = "M1"; saved.LastSlotPass[shelf] = "3";
            var xs = new XmlSerializer(typeof(BurninSessionLoading));
            using (var w = new StreamWriter(Path.Combine(dir, "rack.xml"))) xs.Serialize(w, saved);

            var m = new AmpBurnInManager(Path.Combine(dir, "s.ini"));
            m.ReloadLastRackSession();
            var sub = shelf < 4 ? m.BurnInRack.SubRackA : m.BurnInRack.SubRackB;
            var s = sub.Shelves[shelf % 4];
            Assert.Equal("PF1", s.DUT.PF);
            Assert.Equal(3, s.LastSlotPassindex);
            Assert.Contains("B2", s.DUT.SubpartSerials);
            Assert.Equal(enSessionStatus.Loaded, m.SemaphoreStatus);

            m.SaveSessionLoading();
            BurninSessionLoading back;
            using (var r = File.OpenRead(Path.Combine(dir, "rack.xml"))) back = (BurninSessionLoading)xs.Deserialize(r);
            Assert.Equal("SN9[B1][B2]", back.Serial[shelf]);
            Assert.Equal("A0B0C0D0E0F0", back.WIFIMAC[shelf]);
            Assert.Equal("-1", back.LastSlotPass[shelf]);

            m.EmptyAllShelves();
            m.SaveSessionLoading();
            using (var r = File.OpenRead(Path.Combine(dir, "rack.xml"))) back = (BurninSessionLoading)xs.Deserialize(r);
            Assert.Equal("", back.PF[shelf]);
        }

        [Theory]
        [InlineData("192.0.2.7/00:11:22:33:44:55/AMP-1", true, "192.0.2.7")]
        [InlineData("NO address", false, "")]
        public void DUT_address_comes_from_the_DHCP_helper(string reply, bool found, string ip)
        {
            // The helper the station asks listens on 127.0.0.1:8765.
            using var helper = new UdpClient(new IPEndPoint(IPAddress.Loopback, 8765));
            string asked = null;
            var serve = Task.Factory.StartNew(() =>
            {
                IPEndPoint from = null;
                var req = helper.Receive(ref from);
                asked = Encoding.ASCII.GetString(req);
                var b = Encoding.ASCII.GetBytes(reply);
                helper.Send(b, b.Length, from);
            }, TaskCreationOptions.LongRunning);
            var m = new AmpBurnInManager(Path.Combine(NewStation(""), "s.ini"));
            Assert.Equal(found, m.GetDUTIPfromDHCP(null, out string got, true, 1500));
            Assert.Equal(ip, got);
            Assert.Equal("GetFirstLease Garsalin", asked);
        }

        [Fact]
        public void Ftp_directory_listing_comes_back_one_name_an_entry()
        {
            var ctl = new TcpListener(IPAddress.Loopback, 0);
            ctl.Start();
            var server = Task.Factory.StartNew(() => ServeFtp(ctl, "a.xml\r\nb.tkt\r\n"), TaskCreationOptions.LongRunning);
            var ftp = new FtpClient("ftp://127.0.0.1:" + ((IPEndPoint)ctl.LocalEndpoint).Port, "pte", "pw");
            Assert.Equal(new[] { "a.xml", "b.tkt", "" }, ftp.DirectoryListSimple("logs"));
            ctl.Stop();
            Assert.Equal(new[] { "" }, ftp.DirectoryListSimple("logs"));
        }

        static void ServeFtp(TcpListener ctl, string listing)
        {
            using var c = ctl.AcceptTcpClient();
            var rd = new StreamReader(c.GetStream());
            var wr = new StreamWriter(c.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
            TcpListener data = null;
            wr.WriteLine("220 ready");
            string line;
            while ((line = rd.ReadLine()) != null)
            {
                string cmd = line.Split(' ')[0].ToUpperInvariant();
                if (cmd == "USER") wr.WriteLine("331 pass");
                else if (cmd == "PASS") wr.WriteLine("230 in");
                else if (cmd == "PWD") wr.WriteLine("257 \"/\"");
                else if (cmd == "PASV")
                {
                    data = new TcpListener(IPAddress.Loopback, 0);
                    data.Start();
                    int p = ((IPEndPoint)data.LocalEndpoint).Port;
                    wr.WriteLine($"227 Entering Passive Mode (127,0,0,1,{p / 256},{p % 256})");
                }
                else if (cmd == "NLST")
                {
                    wr.WriteLine("150 here");
                    using (var d = data.AcceptTcpClient()) d.GetStream().Write(Encoding.ASCII.GetBytes(listing));
                    data.Stop();
                    wr.WriteLine("226 done");
                }
                else if (cmd == "QUIT") { wr.WriteLine("221 bye"); break; }
                else wr.WriteLine("200 ok");
            }
        }
    }
}
