using Armonia.UI.ViewModels.Options;
using Armonia.UI.ViewModels.ShareProject.Models;
using DalroVio.Network;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    public class OptionsAndShareTests
    {
        // The NIC option edits a copy; Apply writes it to the adapter, Read discards it.
        [Fact]
        public void NicWrapper_EditAppliesOnlyOnApply_ReadDiscards()
        {
            var nic = new NICDetails("id", "10.0.0.2", NICState.Offline, NICType.Ethernet);
            var w = new NICDetailsWrapper(nic) { Status = NICState.Online };
            Assert.Equal(NICState.Offline, nic.Status);
            w.Apply();
            Assert.Equal(NICState.Online, nic.Status);
            w.Status = NICState.Offline;
            w.Read();
            Assert.Equal(NICState.Online, w.Status);
        }

        // Error path: a non-wired adapter refuses the Dante flag.
        [Theory]
        [InlineData(NICType.UDP)]
        [InlineData(NICType.Serial)]
        public void NicWrapper_DanteFlagIgnoredOffEthernet(NICType type)
        {
            var w = new NICDetailsWrapper(new NICDetails("id", "10.0.0.2", NICState.Online, type)) { IsDanteInterface = true };
            Assert.False(w.IsDanteInterface);
        }

        // A new collaborator's badge letters from name and surname.
        [Theory]
        [InlineData("ann", "lee", "AL")]
        [InlineData("", "lee", "L")]
        [InlineData(null, null, "")]
        public void NewCollaborator_UserChars(string name, string surname, string expected)
        {
            Assert.Equal(expected, new NewCollaborator { Name = name, Surname = surname }.UserChars);
        }
    }
}
